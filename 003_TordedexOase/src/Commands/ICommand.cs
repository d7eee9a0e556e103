/*
 * Contract of a command: an initializable notification listener that can also send notes. Execute
 * runs it with a note, and Executed announces its end; MacroCommand waits for that event before it
 * starts its next sub-command.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Commands
{
    public delegate void CommandEventHandler<TContext, TIdentifier, TComponent>(ICommand<TContext, TIdentifier, TComponent> command)
        where TContext : class, IContext<TContext, TIdentifier, TComponent>;

    public interface ICommand<TContext, TIdentifier, TComponent> : IInitializable<TContext, TIdentifier, TComponent>, INotificationListener<TContext>, INotify
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        event CommandEventHandler<TContext, TIdentifier, TComponent> Executed;

        ICommand<TContext, TIdentifier, TComponent> Initialize(object initSettings);

        void Execute(INotification note);
    }
}
