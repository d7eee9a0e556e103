/*
 * The context is the Context of its own base, and the notifier, proxy factory and attribute parser
 * are fetched with GetInstance(Context). Every INotifier member forwards to that notifier.
 * Mediators and modules are created through Activator from the entries parsed during Initialize,
 * so GetMediator and GetModule need Initialize to have run first.
 */
using System;
using System.Collections.Generic;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Tordedex.Oase.Core
{
    /// <summary>
    /// Base of a context. Initialize registers every [CommandInterest] command of the context's
    /// assembly, builds the proxy factory from the [FactoryEntry] proxies, finds the [FactoryEntry]
    /// mediators and modules and then runs the after-context-initialized hooks. A mediator is kept
    /// by its name and a module by its type until it is disposed. Notes go through the context's Notifier. Synchronize
    /// queues an action until the owner of the main thread calls ExecuteSynchronized.
    /// </summary>
    public abstract class AbstractContext<TContext, TIdentifier, TComponent>
        : AbstractInitializable<TContext, TIdentifier, TComponent>, IContext<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        /// <summary>
        /// Actions handed over from any thread; every access locks on the queue itself.
        /// </summary>
        private readonly Queue<Action> _synchronizedActions = new Queue<Action>();

        /// <summary>
        /// Filled by Initialize and indexed by the requested T; a T without an entry throws
        /// KeyNotFoundException, and a lookup before Initialize throws NullReferenceException.
        /// </summary>
        private Dictionary<Type, FactoryTypeEntry> _mediatorEntries;
        private Dictionary<Type, FactoryTypeEntry> _moduleEntries;
        /// <summary>
        /// Live mediators by name, so two names give two instances of the same type, and a disposed
        /// one is replaced on its next request.
        /// </summary>
        private readonly Dictionary<string, IMediator<TContext, TIdentifier, TComponent>> _mediators = new Dictionary<string, IMediator<TContext, TIdentifier, TComponent>>();
        /// <summary>
        /// Live modules by type, so there is at most one per module type; the entry's name becomes
        /// the module's name.
        /// </summary>
        private readonly Dictionary<Type, IModule<TContext, TIdentifier, TComponent>> _modules = new Dictionary<Type, IModule<TContext, TIdentifier, TComponent>>();

        public OaseEnvironment Environment { get; protected set; }
        public TIdentifier Identifier { get; protected set; }
        public TComponent Component { get; protected set; }

        public List<IInterest<TContext>> NotificationListeners { get; private set; }

        /// <summary>
        /// Looked up with GetInstance(Context) on each access rather than kept in a field.
        /// </summary>
        protected INotifier<TContext, TIdentifier, TComponent> Notifier
        {
            get { return Notifier<TContext, TIdentifier, TComponent>.GetInstance( Context ); }
        }

        protected AbstractContext( TIdentifier identifier, TComponent component, OaseEnvironment environment )
            : base( null )
        {
            // The context is its own Context, so the base class and the GetInstance lookups use
            // this instance; the as cast yields null when the subclass is not a TContext.
            this.Context = this as TContext;
            this.Identifier = identifier;
            this.Component = component;
            this.Environment = environment;
            this.NotificationListeners = new List<IInterest<TContext>>();
        }

        /// <summary>
        /// new hides the base Initialize&lt;T&gt;, so a call through a base or IInitializable
        /// reference only marks the context initialized and skips all of the registration below.
        /// </summary>
        public new TContext Initialize<T>( T initSettings )
        {
            // A second call returns the context without registering the commands a second time.
            if( ValidateIsInitialized( initSettings ) )
                return Context;

            var parser = AttributeParser<TContext, TIdentifier, TComponent>.GetInstance( Context );

            // The command interests are kept in NotificationListeners and registered with the
            // notifier as that same list.
            NotificationListeners.AddRange( parser.ParseCommandInterestAttributes() );
            Add( NotificationListeners );

            // Proxies are only listed here; each one is created on its first GetProxy call.
            ProxyFactory<TContext, TIdentifier, TComponent>.GetInstance( Context ).Inititalize( initSettings );
            _mediatorEntries = parser.ParseFactoryEntryAttributes( typeof( IMediator<TContext, TIdentifier, TComponent> ) );
            _moduleEntries = parser.ParseFactoryEntryAttributes( typeof( IModule<TContext, TIdentifier, TComponent> ) );

            // Runs last, once the commands, proxies and mediator and module entries are in place.
            parser.AfterContextInitialized();

            return Context;
        }

        public T GetProxy<T>() where T : IProxy<TContext, TIdentifier, TComponent>
        {
            return ProxyFactory<TContext, TIdentifier, TComponent>.GetInstance( Context ).Get<T>();
        }

        public T GetMediator<T>( string name, TComponent viewComponent ) where T : IMediator<TContext, TIdentifier, TComponent>
        {
            IMediator<TContext, TIdentifier, TComponent> mediator;

            // A missing or disposed mediator is created from the entry for T with the arguments
            // (context, name, viewComponent); a live one is returned as it is, and viewComponent
            // is then ignored.
            if( !_mediators.TryGetValue( name, out mediator ) || mediator.IsDisposed )
                _mediators[name] = mediator = (T)Activator.CreateInstance( _mediatorEntries[typeof( T )].Type, new object[] { Context, name, viewComponent } );

            return (T)mediator;
        }

        public T GetModule<T>( TComponent component ) where T : IModule<TContext, TIdentifier, TComponent>
        {
            IModule<TContext, TIdentifier, TComponent> module;

            // Example: GetModule<M>(a) followed by GetModule<M>(b) returns the same instance,
            // built with a, until that instance is disposed.
            if( !_modules.TryGetValue( typeof( T ), out module ) || module.IsDisposed )
                _modules[typeof( T )] = module = (T)Activator.CreateInstance( _moduleEntries[typeof( T )].Type, new object[] { Context, _moduleEntries[typeof( T )].Name, component } );

            return (T)module;
        }

        #region Synchronize

        public void Synchronize( Action action )
        {
            // Only enqueues; nothing runs until ExecuteSynchronized is called, and the lock lets
            // any thread call this.
            lock( _synchronizedActions )
                _synchronizedActions.Enqueue( action );
        }

        /// <summary>
        /// Runs the queued actions, those queued while running included, on the calling thread.
        /// </summary>
        public void ExecuteSynchronized()
        {
            // The lock is held only while dequeuing, so other threads can enqueue while an action
            // runs, and an action queued during this call runs in this same loop. If an action
            // throws, the remaining ones stay queued for the next call.
            while( true )
            {
                Action action;

                lock( _synchronizedActions )
                {
                    if( _synchronizedActions.Count <= 0 )
                        return;

                    action = _synchronizedActions.Dequeue();
                }

                action();
            }
        }

        #endregion

        #region INotifier

        /// <summary>
        /// These forward to the Notifier fetched for this context.
        /// </summary>
        public void Add( IInterest<TContext> listener ) { Notifier.Add( listener ); }
        public void Add( List<IInterest<TContext>> listeners ) { Notifier.Add( listeners ); }
        public void Add( INotificationListener<TContext> listener ) { Notifier.Add( listener ); }

        public void Remove( IInterest<TContext> listener ) { Notifier.Remove( listener ); }
        public void Remove( List<IInterest<TContext>> listeners ) { Notifier.Remove( listeners ); }
        public void Remove( INotificationListener<TContext> listener ) { Notifier.Remove( listener ); }

        public bool HasInterests( object noteType ) { return Notifier.HasInterests( noteType ); }

        public IInterest<TContext>[] GetInterests( object noteType ) { return Notifier.GetInterests( noteType ); }

        public void Notify( INotification note ) { Notifier.Notify( note ); }

        #endregion
    }
}
