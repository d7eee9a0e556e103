/*
 * Gives startable modules a base built on the notification listener. Initialize runs the listener
 * setup and returns the module. Subclasses implement Start and Stop and call OnStarted or
 * OnStopped to notify subscribers.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Modules;

namespace Tordedex.Oase.Unity.Base
{
    /// <summary>
    /// A module: Start and Stop set IsStarted and then raise Started or Stopped through OnStarted and OnStopped.
    /// </summary>
    public abstract class UnityModule<TContext, TIdentifier, TComponent>
        : UnityNotificationListener<TContext, TIdentifier, TComponent>, IModule<TContext, TIdentifier, TComponent>
        where TContext : AbstractContext<TContext, TIdentifier, TComponent>
    {
        public event ModuleEventHandler<TContext, TIdentifier, TComponent> Started;
        public event ModuleEventHandler<TContext, TIdentifier, TComponent> Stopped;

        /// <summary>
        /// Nothing in this class sets it, so it stays false until a subclass assigns it in Start or
        /// Stop.
        /// </summary>
        public bool IsStarted { get; protected set; }

        protected UnityModule( TContext context, string name, TComponent component )
            : base( context, name, component )
        { }

        public virtual IModule<TContext, TIdentifier, TComponent> Initialize( object initSettings )
        {
            InitializeListener( initSettings );

            return this;
        }

        public abstract void Start();

        public abstract void Stop();

        protected void OnStarted()
        {
            // The event is copied to a local first, so a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = Started;
            if( handler != null )
                handler( this );
        }

        protected void OnStopped()
        {
            var handler = Stopped;
            if( handler != null )
                handler( this );
        }
    }
}
