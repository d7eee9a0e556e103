/*
 * Defines a proxy: an initializable object that can send notifications. Unlike mediators and
 * modules, it neither listens for notifications nor wraps a component.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Proxies
{
    public interface IProxy<out TContext, out TIdentifier, out TComponent> : IInitializable<TContext, TIdentifier, TComponent>, INotify
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        IProxy<TContext, TIdentifier, TComponent> Initialize(object initSettings);

        void Reset();
    }
}
