/*
 * Keeps a per-object list of interests and a view component, and forwards every notifier call to
 * the context. InitializeListener checks the settings through ValidateIsInitialized and only then
 * passes NotificationListeners to AddDelegateInterests. Dispose later removes that same list from
 * the context.
 */
using System;
using System.Collections.Generic;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Unity.Base
{
    /// <summary>
    /// Common base of modules and mediators: they own a view component, listen through their
    /// [DelegateInterest] methods from Initialize until Dispose, and notify through the context.
    /// </summary>
    public abstract class UnityNotificationListener<TContext, TIdentifier, TComponent>
        : AbstractInitializable<TContext, TIdentifier, TComponent>, INotificationListener<TContext>, INotifier<TContext, TIdentifier, TComponent>
        where TContext : AbstractContext<TContext, TIdentifier, TComponent>
    {
        public TComponent Component { get; protected set; }

        /// <summary>
        /// The list is created empty in the constructor and has a private setter. The instance
        /// given to AddDelegateInterests is therefore the one Dispose removes.
        /// </summary>
        public List<IInterest<TContext>> NotificationListeners { get; private set; }

        protected UnityNotificationListener( TContext context, string name, TComponent component )
            : base( context, name )
        {
            this.Component = component;
            this.NotificationListeners = new List<IInterest<TContext>>();
        }

        protected void InitializeListener( object initSettings )
        {
            // If this validation throws, AddDelegateInterests is never reached and no interests
            // are collected.
            ValidateIsInitialized( initSettings );

            AddDelegateInterests( NotificationListeners );
        }

        protected void Synchronize( Action action )
        {
            Context.Synchronize( action );
        }

        protected override void Dispose( bool disposing )
        {
            // Only the managed path removes the listeners; a call with disposing false leaves them
            // registered with the context.
            if( disposing )
                Context.Remove( NotificationListeners );
        }

        #region INotifier

        /// <summary>
        /// Each member in this region is a one-line pass-through to Context, so handling of null or
        /// duplicate listeners is the context's.
        /// </summary>
        public void Add( IInterest<TContext> listener ) { Context.Add( listener ); }
        public void Add( List<IInterest<TContext>> listeners ) { Context.Add( listeners ); }
        public void Add( INotificationListener<TContext> listener ) { Context.Add( listener ); }

        public void Remove( IInterest<TContext> listener ) { Context.Remove( listener ); }
        public void Remove( List<IInterest<TContext>> listeners ) { Context.Remove( listeners ); }
        public void Remove( INotificationListener<TContext> listener ) { Context.Remove( listener ); }

        public bool HasInterests( object noteType ) { return Context.HasInterests( noteType ); }

        public IInterest<TContext>[] GetInterests( object noteType ) { return Context.GetInterests( noteType ); }

        public void Notify( INotification note ) { Context.Notify( note ); }

        #endregion
    }
}
