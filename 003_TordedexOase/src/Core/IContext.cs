/*
 * Defines what a context is: an initializable object that both sends and listens for
 * notifications, and carries its environment, identifier and component.
 */
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Core
{
    public interface IContext<TContext, TIdentifier, TComponent> : IInitializable<TContext, TIdentifier, TComponent>, INotifier<TContext, TIdentifier, TComponent>, INotificationListener<TContext>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        OaseEnvironment Environment { get; }
        TIdentifier Identifier { get; }
        TComponent Component { get; }
        /// <summary>
        /// Returns the concrete context type rather than IInitializable. Implementers must
        /// therefore supply both Initialize members.
        /// </summary>
        TContext Initialize<T>(T initSettings);
    }
}
