using System;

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
            this.Context = context;
        }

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
            if( !IsInitialized )
                throw new TypeInitializationException( GetType().FullName, null );
        }

        public virtual void Reset()
        { }

        public void Dispose()
        {
            if( IsDisposed )
                return;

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
