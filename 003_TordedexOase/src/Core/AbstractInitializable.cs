/*
 * This base gives the framework's objects a one-time initialization that stores the settings and
 * raises Initialized, and a one-time Dispose that runs the subclass hook and raises Disposed.
 * Subclasses call ValidateIsInitialized from their own Initialize and put their cleanup in
 * Dispose(bool).
 */
using System;
using System.Collections.Generic;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Tordedex.Oase.Core
{
    public abstract class AbstractInitializable<TContext, TIdentifier, TComponent>
        : OaseObject, IInitializable<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        public event InitializableEventHandler<TContext, TIdentifier, TComponent> Initialized;
        public event InitializableEventHandler<TContext, TIdentifier, TComponent> Disposed;

        public TContext Context { get; protected set; }
        public bool IsInitialized { get; protected set; }
        public bool IsDisposed { get; protected set; }
        public object InitSettings { get; protected set; }

        protected AbstractInitializable( TContext context )
            : this( context, null )
        { }

        protected AbstractInitializable( TContext context, string name )
            : base( name )
        {
            // AbstractContext passes null here and sets Context to itself afterwards.
            this.Context = context;
        }

        /// <summary>
        /// Generic and not virtual; it only records the settings and does no registration of its
        /// own.
        /// </summary>
        public IInitializable<TContext, TIdentifier, TComponent> Initialize<T>( T initSettings )
        {
            ValidateIsInitialized( initSettings );

            return this;
        }

        /// <summary>
        /// Returns true when the instance is already initialized, so the caller returns at once.
        /// Otherwise it keeps the settings, marks the instance initialized and raises Initialized.
        /// </summary>
        protected bool ValidateIsInitialized( object initSettings )
        {
            if( IsInitialized )
                return true;

            this.InitSettings = initSettings;
            this.IsInitialized = true;

            var handler = Initialized;
            if( handler != null )
                handler( this );

            return false;
        }

        protected void VerifyInitialized()
        {
            // Guard for members that need Initialize first: it throws instead of returning a flag.
            if( !IsInitialized )
                throw new TypeInitializationException( GetType().FullName, null );
        }

        /// <summary>
        /// Registers the instance's [DelegateInterest] methods with the context, once: the list is
        /// filled and added only while it is empty.
        /// </summary>
        protected void AddDelegateInterests( List<IInterest<TContext>> listeners )
        {
            if( listeners.Count > 0 )
                return;

            listeners.AddRange( AttributeParser<TContext, TIdentifier, TComponent>.GetInstance( Context ).ParseDelegateInterestAttributes( this ) );
            Context.Add( listeners );
        }

        public virtual void Reset()
        { }

        public void Dispose()
        {
            // A repeated Dispose does nothing, so the hook and the Disposed event each run at most
            // once.
            if( IsDisposed )
                return;

            // The hook runs before IsDisposed is set, so the instance still reports itself live
            // while it cleans up; Disposed handlers then see IsDisposed as true.
            Dispose( true );

            this.IsDisposed = true;

            var handler = Disposed;
            if( handler != null )
                handler( this );
        }

        protected virtual void Dispose( bool disposing )
        { }
    }
}
