/*
 * ShowMessageBox fetches this overlay from the MainCanvas, initializes it, stores the callback and
 * shows it. OK hides it and reports MessageBoxResult.OK, the only result it gives.
 */
using System;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// Tells the user that the backend cannot be reached; it closes on OK.
    /// </summary>
    public class OfflineOverlayUi : WindowUi
    {
        public Button OkButton;

        private Action<MessageBoxResult> _onClosed;

        public static void ShowMessageBox(Action<MessageBoxResult> onClosed)
        {
            var ui = MainComponent.GetInstance().MainCanvas.GetUi<OfflineOverlayUi>(RouteTypes.None);
            ui.Initialize(MainComponent.GetInstance().Context);

            // A null callback is allowed; OK then only hides the overlay.
            ui._onClosed = onClosed;
            ui.Show();
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                // Stops a second ShowMessageBox from adding OnOkClicked to OkButton again.
                return;
            }

            base.Initialize(context);

            OkButton.onClick.AddListener(OnOkClicked);
        }

        private void OnOkClicked()
        {
            Hide();

            if (_onClosed != null)
            {
                _onClosed(MessageBoxResult.OK);
            }
        }
    }
}
