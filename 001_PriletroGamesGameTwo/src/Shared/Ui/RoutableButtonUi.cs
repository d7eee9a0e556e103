/*
 * On a click the button first sends the ButtonClicked notification, then raises ExecuteRoute with
 * its TargetRouteType and no data.
 */
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// A button that asks for its TargetRouteType when it is clicked.
    /// </summary>
    public class RoutableButtonUi : RoutableUi
    {
        public override void Initialize(MainContext context)
        {
            // Keeps the click listener from being added twice.
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            Notify(new DelegateNotification(this, NoteTypes.ButtonClicked));

            OnExecuteRoute(TargetRouteType);
        }
    }
}
