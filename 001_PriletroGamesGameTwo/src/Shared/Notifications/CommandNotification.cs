using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Shared.Notifications
{
    /// <summary>
    /// A note that starts the [CommandInterest] commands of its note type.
    /// </summary>
    public class CommandNotification : AbstractNotification
    {
        public CommandNotification(object sender, object noteType)
            : base(sender, noteType)
        {
        }
    }
}
