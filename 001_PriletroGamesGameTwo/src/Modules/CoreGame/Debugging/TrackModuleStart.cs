/*
 * Debug trigger that reports which track has been entered. Awake looks up the Track on this or a
 * parent GameObject and stores its name without Unity's "(Clone)" suffix, or "undefined" when none
 * is found. Each trigger entry then sends that name in a TrackEntered notification.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Debugging
{
    public class TrackModuleStart : BaseComponent
    {
        private string TrackName { get; set; }

        protected override void Awake()
        {
            base.Awake();
            var parentTrack = gameObject.GetComponentInParent<Track>();

            if (parentTrack == null)
            {
                TrackName = "undefined";
                return;
            }
            
            TrackName = parentTrack.name.Replace("(Clone)", string.Empty);
        }

        private void OnTriggerEnter()
        {
            Notify(new DelegateNotification(this, NoteTypes.TrackEntered, TrackName));
        }
    }
}
