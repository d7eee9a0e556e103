/*
 * Runs the pause menu as a modal overlay. Opening it sends a `PauseGame` notification, and its
 * resume, restart and cancel buttons are forwarded to the scene's `GameController`.
 * `CoreGameUiMediator` initializes this mediator, and the controller is located on the first `On`
 * call, so the buttons only work after the menu has been opened.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Mediators;
using Object = UnityEngine.Object;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class PauseUiMediator : AbstractUiMediator<PauseUi>
    {
        private GameController _gameController;

        public PauseUiMediator(MainContext context)
            : base(context)
        {
        }

        public PauseUiMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public PauseUiMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Modal and overlay, nested within the game route, so the HUD stays underneath while
            // input is held by this menu.
            IsModal = true;
            IsOverlay = true;
            IsNestedRouteTarget = true;

            Ui.Resume += UiOnResume;
            Ui.Restart += UiOnRestart;
            Ui.Cancel += UiOnCancel;
            Ui.Initialize(Context);
            
            return this;
        }

        public override bool On(RouteEventArgs routeEvent)
        {
            // Sent before `base.On`, so listeners pause the game before the menu is shown.
            Notify(new DelegateNotification(this, NoteTypes.PauseGame));
            bool result = base.On(routeEvent);
            if (null == _gameController)
            {
                _gameController = Object.FindObjectOfType<GameController>();
            }

            return result;
        }

        private void UiOnCancel()
        {
            _gameController.CancelGame();
        }

        private void UiOnRestart()
        {
            // The menu route closes before the controller restarts or resumes, so the overlay is
            // gone when play continues.
            ExecuteRoute(RouteTypes.Close);
            _gameController.RestartGame();
           
        }

        private void UiOnResume()
        {
            ExecuteRoute(RouteTypes.Close);
            _gameController.ResumeGame();
        }
    }
}
