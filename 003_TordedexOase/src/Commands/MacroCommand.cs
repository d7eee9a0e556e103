/*
 * The queue is consumed as it runs, so a second Execute after a finished run finds it empty and
 * goes straight to Finished unless AddCommand refilled it. Execute sets IsExecuting through
 * ValidateIsExecuting, and this class never clears it itself; until OnExecuted runs, a further
 * Execute returns at once.
 */
using System.Collections.Generic;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Commands
{
    /// <summary>
    /// Executes its queued sub-commands one after the other with the note it was executed with. A
    /// sub-command that ValidateNext vetoes is skipped; the next one starts only when the running
    /// one raised Executed, so sub-commands may finish asynchronously. Finished is called when the
    /// queue is empty.
    /// </summary>
    public abstract class MacroCommand<TContext, TIdentifier, TComponent>
        : AbstractCommand<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        protected Queue<ICommand<TContext, TIdentifier, TComponent>> Commands { get; private set; }

        private INotification _note;

        protected MacroCommand( TContext context )
            : this( context, null, new ICommand<TContext, TIdentifier, TComponent>[0] )
        { }

        protected MacroCommand( TContext context, string name )
            : this( context, name, new ICommand<TContext, TIdentifier, TComponent>[0] )
        { }

        protected MacroCommand( TContext context, ICommand<TContext, TIdentifier, TComponent>[] commands )
            : this( context, null, commands )
        { }

        protected MacroCommand( TContext context, string name, ICommand<TContext, TIdentifier, TComponent>[] commands )
            : base( context, name )
        {
            Commands = new Queue<ICommand<TContext, TIdentifier, TComponent>>( commands );
        }

        protected void AddCommand( ICommand<TContext, TIdentifier, TComponent> command )
        {
            Commands.Enqueue( command );
        }

        public override void Execute( INotification note )
        {
            if( ValidateIsExecuting( note ) )
                return;

            _note = note;

            ExecuteNext();
        }

        private void ExecuteNext()
        {
            // A loop, so that vetoed commands are dropped and the next one is tried at once.
            // Example: with queue A, B, C and B vetoed, A runs; A's Executed dequeues B, skips it
            // and starts C; C's Executed finds the queue empty and calls Finished.
            while( Commands.Count > 0 )
            {
                var command = Commands.Dequeue();

                if( !ValidateNext( command ) )
                    continue;

                // Subscribe before Execute, because a sub-command that finishes synchronously
                // raises Executed inside Execute and would otherwise be missed; in that case
                // ExecuteNext recurses once per sub-command.
                command.Executed += SubCommandExecutedHandle;
                command.Execute( _note );

                // Return without waiting; the rest of the queue continues from
                // SubCommandExecutedHandle.
                return;
            }

            Finished();
        }

        private void SubCommandExecutedHandle( ICommand<TContext, TIdentifier, TComponent> command )
        {
            // Unsubscribe first, so a later run of the same command object does not call back into
            // this macro.
            command.Executed -= SubCommandExecutedHandle;

            SubCommandExecuted( command );

            ExecuteNext();
        }

        protected abstract void SubCommandExecuted( ICommand<TContext, TIdentifier, TComponent> command );

        protected abstract bool ValidateNext( ICommand<TContext, TIdentifier, TComponent> command );

        protected abstract void Finished();
    }
}
