/*
 * Defines the registry side of notifications. Interests are added or removed one at a time, as
 * lists or from a listener, and looked up by note type. Notes go out through the inherited Notify.
 */
using System.Collections.Generic;
using Tordedex.Oase.Core;

namespace Tordedex.Oase.Notifications
{
    public interface INotifier<TContext, TIdentifier, TComponent> : INotify
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        void Add(IInterest<TContext> listener);
        void Add(List<IInterest<TContext>> listeners);
        void Add(INotificationListener<TContext> listener);

        void Remove(IInterest<TContext> listener);
        void Remove(List<IInterest<TContext>> listeners);
        void Remove(INotificationListener<TContext> listener);

        bool HasInterests(object noteType);

        IInterest<TContext>[] GetInterests(object noteType);
    }
}
