/*
 * Debug label that shows the name of the track just entered. On each TrackEntered notification,
 * such as those TrackModuleStart sends, it writes the notification's string data into the Text
 * component on the same GameObject.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Debugging
{
    [RequireComponent(typeof(Text))]
    public class CurrentTrackText : BaseUi
    {
        private Text text;

        protected override void Awake()
        {
            base.Awake();
            text = GetComponent<Text>();
        }

        [DelegateInterest(NoteTypes.TrackEntered)]
        private void TrackChanged(DelegateNotification note)
        {
            text.text = (string)note.Data;
        }
    }
}
