/*
 * Base proxy that follows the context's initialization lifecycle and forwards notifications to the
 * context.
 */
using System;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;



namespace Tordedex.Oase.Proxies
{
    public abstract class AbstractProxy<TContext, TIdentifier, TComponent>
        : AbstractInitializable<TContext, TIdentifier, TComponent>, IProxy<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        protected AbstractProxy( TContext context )
            : base(context)
        { }

        protected AbstractProxy( TContext context, string name)
            : base(context, name)
        { }

        public virtual IProxy<TContext, TIdentifier, TComponent> Initialize( object initSettings )
        {
            // Precondition: IsInitialized must already be true, so a subclass marks itself
            // initialized (the message names ValidateIsInitialized) before calling this. It
            // returns this for chaining.
            if( !IsInitialized )
                throw new InvalidOperationException(
                    "Subclass must invoke the ValidateIsInitialized(initSettings) before invoking base.Initialize(initSettings)." );

            return this;
        }

        public override void Reset()
        {
            // Clears the settings and the initialized flag before base.Reset. Afterwards base
            // Initialize throws until the proxy is marked initialized again.
            this.InitSettings = null;

            this.IsInitialized = false;

            base.Reset();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            { }
        }

        #region INotify

        public void Notify( INotification note )
        {
            // Sends through the context rather than straight to a notifier.
            Context.Notify(note);
        }

        #endregion
    }
}
