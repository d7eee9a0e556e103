using System.Collections.Generic;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Commands
{
    /// <summary>
    /// A command runs once per Execute: ValidateIsExecuting guards a second start while it runs, and
    /// OnExecuted ends the run and raises Executed (again on every call). Its [DelegateInterest]
    /// methods are registered with the context on Initialize and removed on Dispose.
    /// </summary>
    public abstract class AbstractCommand<TContext, TIdentifier, TComponent>
        : AbstractInitializable<TContext, TIdentifier, TComponent>, ICommand<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        public event CommandEventHandler<TContext, TIdentifier, TComponent> Executed;

        public bool IsExecuting { get; protected set; }

        public List<IInterest<TContext>> NotificationListeners { get; private set; }

        protected AbstractCommand( TContext context )
            : this( context, null )
        { }

        protected AbstractCommand( TContext context, string name )
            : base( context, name )
        {
            NotificationListeners = new List<IInterest<TContext>>();
        }

        public virtual ICommand<TContext, TIdentifier, TComponent> Initialize( object initSettings = null )
        {
            ValidateIsInitialized( initSettings );

            AddDelegateInterests( NotificationListeners );

            return this;
        }

        public virtual void Execute( INotification note )
        {
            if( ValidateIsExecuting( note ) )
                return;

            OnExecuted();
        }

        /// <summary>
        /// Returns true when the command is already executing, so the caller returns at once.
        /// </summary>
        protected bool ValidateIsExecuting( INotification note )
        {
            if( IsExecuting )
                return true;

            IsExecuting = true;

            return false;
        }

        protected virtual void OnExecuted()
        {
            IsExecuting = false;

            var handler = Executed;
            if( handler != null )
                handler( this );
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
                Context.Remove( NotificationListeners );
        }

        #region INotify

        public void Notify( INotification note )
        {
            Context.Notify( note );
        }

        #endregion
    }
}
