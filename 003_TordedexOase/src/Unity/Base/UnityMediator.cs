/*
 * Gives mediators a base that reuses the notification listener's setup. The two shorter
 * constructors chain to the full one with a null name or a default component. Initialize runs the
 * listener's initialization and returns the mediator itself, so calls can be chained.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Mediators;

namespace Tordedex.Oase.Unity.Base
{
    public abstract class UnityMediator<TContext, TIdentifier, TComponent>
        : UnityNotificationListener<TContext, TIdentifier, TComponent>, IMediator<TContext, TIdentifier, TComponent>
        where TContext : AbstractContext<TContext, TIdentifier, TComponent>
    {
        protected UnityMediator( TContext context )
            : this( context, null, default( TComponent ) )
        { }

        protected UnityMediator( TContext context, string name )
            : this( context, name, default( TComponent ) )
        { }

        protected UnityMediator( TContext context, string name, TComponent component )
            : base( context, name, component )
        { }

        public virtual IMediator<TContext, TIdentifier, TComponent> Initialize( object initSettings )
        {
            InitializeListener( initSettings );

            return this;
        }
    }
}
