/*
 * Declares the single method that sends a notification.
 */
namespace Tordedex.Oase.Notifications
{
    public interface INotify
    {
        void Notify(INotification note);
    }
}
