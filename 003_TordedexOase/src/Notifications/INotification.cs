/*
 * Describes a message with its sender, note type and payload, all typed as object.
 */
namespace Tordedex.Oase.Notifications
{
    public interface INotification
    {
        object Sender { get; }
        object NoteType { get; }
        object Data { get; }
    }
}
