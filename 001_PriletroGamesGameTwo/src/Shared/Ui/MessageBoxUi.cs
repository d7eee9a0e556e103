/*
 * ShowMessageBox fetches the MessageBoxUi from the MainCanvas and initializes it. It fills the
 * title and text, shows Cancel only for OkCancel, stores the callback and shows the box. A click
 * on either button hides the box and then passes the matching result to that callback.
 */
using System;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    public enum MessageBoxType
    {
        Ok,
        OkCancel
    }

    public enum MessageBoxResult
    {
        OK,
        Cancel
    }

    /// <summary>
    /// A box with a title, a text and OK (and Cancel) on top of the screen. It closes on either
    /// button and tells which one was clicked.
    /// </summary>
    public class MessageBoxUi : WindowUi
    {
        public Text TitleText;
        public Text MessageText;
        public Button OkButton;
        public Button CancelButton;

        /// <summary>
        /// Set by ShowMessageBox on the instance it shows. When it is null, a click only hides the
        /// box.
        /// </summary>
        private Action<MessageBoxResult> _onClosed;

        public static void ShowMessageBox(MessageBoxType type, string text, Action<MessageBoxResult> onClosed, string title)
        {
            var ui = MainComponent.GetInstance().MainCanvas.GetUi<MessageBoxUi>(RouteTypes.None);
            ui.Initialize(MainComponent.GetInstance().Context);

            ui.TitleText.text = title;
            ui.MessageText.text = text;
            ui.CancelButton.gameObject.SetActive(type == MessageBoxType.OkCancel);
            ui._onClosed = onClosed;
            ui.Show();
        }

        public override void Initialize(MainContext context)
        {
            // Repeated ShowMessageBox calls pass through here, so without this guard each call
            // would add the button listeners again and Close would run several times per click.
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            OkButton.onClick.AddListener(() => Close(MessageBoxResult.OK));
            CancelButton.onClick.AddListener(() => Close(MessageBoxResult.Cancel));
        }

        private void Close(MessageBoxResult result)
        {
            Hide();

            if (_onClosed != null)
            {
                _onClosed(result);
            }
        }
    }
}
