/*
 * Turns clicks on the three Button fields into the Resume, Restart and Cancel events; subscribers
 * decide what each event does.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui
{
    /// <summary>
    /// The pause overlay of a run: resume it, restart it, or cancel it and return to the lobby.
    /// </summary>
    public class PauseUi : WindowUi
    {
        public Button ResumeButton;
        public Button RestartButton;
        public Button CancelButton;

        public event Action Resume;
        public event Action Restart;
        public event Action Cancel;

        public override void Initialize(MainContext context)
        {
            // When IsInitialized is true, nothing below runs, so no second set of listeners is
            // added.
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            // Each lambda reads its event at click time, so handlers added after Initialize still
            // run.
            ResumeButton.onClick.AddListener(() => Raise(Resume));
            RestartButton.onClick.AddListener(() => Raise(Restart));
            CancelButton.onClick.AddListener(() => Raise(Cancel));
        }

        /// <summary>
        /// Does nothing when no handler is subscribed, so the event is never invoked while null.
        /// </summary>
        private static void Raise(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    }
}
