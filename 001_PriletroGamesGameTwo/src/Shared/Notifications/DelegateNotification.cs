using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Shared.Notifications
{
    /// <summary>
    /// A note for the [DelegateInterest] methods; its handlers receive it as it is.
    /// </summary>
    public class DelegateNotification : AbstractNotification
    {
        public DelegateNotification(object sender = null, object note = null, object data = null)
            : base(sender, note, data)
        {
        }
    }
}
