/*
 * Lets an object list its interests so that INotifier's Add and Remove can take them as a whole.
 */
using System.Collections.Generic;
using Tordedex.Oase.Core;

namespace Tordedex.Oase.Notifications
{
    public interface INotificationListener<TContext> : IOaseObject
    {
        // ReSharper disable once ReturnTypeCanBeEnumerable.Global
        List<IInterest<TContext>> NotificationListeners { get; }
    }
}
