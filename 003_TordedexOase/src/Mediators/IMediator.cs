/*
 * Defines a mediator: an initializable object that wraps a component, listens for notifications,
 * sends them, and can be reset.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Mediators
{
    public interface IMediator<TContext, TIdentifier, TComponent> : IInitializable<TContext, TIdentifier, TComponent>, INotificationListener<TContext>, INotifier<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        TComponent Component { get; }
        /// <summary>
        /// Overload that takes untyped settings and returns the mediator. It sits alongside the
        /// inherited generic Initialize.
        /// </summary>
        IMediator<TContext, TIdentifier, TComponent> Initialize(object initSettings);

        void Reset();
    }
}
