using System.Collections.Generic;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;
using UnityEngine;

namespace Tordedex.Oase.Unity.Base
{
    /// <summary>
    /// A MonoBehaviour that belongs to a context: Initialize binds it, and its notes and interests go through that context.
    /// </summary>
    public abstract class UnityComponent<TContext, TIdentifier, TComponent> : MonoBehaviour
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        public TContext Context { get; protected set; }

        public bool IsInitialized { get; protected set; }

        public virtual void Initialize( TContext context )
        {
            this.Context = context;
            this.IsInitialized = true;
        }

        public void Add( List<IInterest<TContext>> listeners )
        {
            Context.Add( listeners );
        }

        public void Remove( List<IInterest<TContext>> listeners )
        {
            Context.Remove( listeners );
        }

        public void Notify( INotification note )
        {
            Context.Notify( note );
        }
    }
}
