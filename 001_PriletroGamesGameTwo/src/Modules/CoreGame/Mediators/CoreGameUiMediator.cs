/*
 * Connects the in-game HUD to the running match, forwarding game-controller events and mediator
 * notifications to the `CoreGameUi` and turning its pause button into a call back to the
 * controller. `Initialize` also creates and initializes the pause and result mediators with the
 * same settings, so those overlays are ready before any route opens them. Each time the route
 * activates, `On` finds the scene's `GameController` once, subscribes to it, and re-initializes
 * it. The ball marker depends on screen-space limits that are computed on the first ball update
 * and cached in two fields.
 */
using System;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Routing;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using UnityEngine.UI;
using Camera = UnityEngine.Camera;
using Object = UnityEngine.Object;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class CoreGameUiMediator : AbstractUiMediator<CoreGameUi>
    {
        /// <summary>
        /// Found in the scene on the first `On` call, not in a constructor. It stays null until
        /// then, so controller events and `Ui_PauseClicked` only work after the route has opened
        /// once.
        /// </summary>
        private GameController _gameController;
        /// <summary>
        /// `float.MinValue` and `float.MaxValue` mark the limits as not computed yet.
        /// `HasValidScreenExtents` tests them, and `GameController_BallPositionChanged` replaces
        /// both with screen-space x values.
        /// </summary>
        private float minScreenX = float.MinValue;
        private float maxScreenX = float.MaxValue;
        private PauseUiMediator _pauseUiMediator;

        public CoreGameUiMediator(MainContext context)
            : base(context)
        {
        }

        public CoreGameUiMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public CoreGameUiMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        private bool HasValidScreenExtents => minScreenX != float.MinValue && (maxScreenX != float.MaxValue);

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // A true result returns this mediator untouched, so the child mediators below are set
            // up only once.
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            Ui.Initialize(Context);

            // The pause and result screens are looked up on the shared main canvas by route type.
            // Their mediators are initialized here with this mediator's settings, so later routes
            // to `GamePause` or `GameResult` find them ready.
            var pauseUi = MainComponent.GetInstance().MainCanvas.GetUi<PauseUi>(RouteTypes.GamePause);
            Context.GetMediator<PauseUiMediator>(typeof(PauseUiMediator).Name, pauseUi).Initialize(InitSettings);

            var gameEndUi = MainComponent.GetInstance().MainCanvas.GetUi<GameEndUi>(RouteTypes.GameResult);
            Context.GetMediator<GameResultUiMediator>(typeof(GameResultUiMediator).Name, gameEndUi).Initialize(InitSettings);

            return this;
        }

        private void UiPauseClicked()
        {
        }


        public override bool On(RouteEventArgs routeEvent)
        {
            Debug.Log("On Override in CoreGameUiMediator !!!");
            // In a tutorial run, `base.On` is skipped and the result is forced to true. The rest
            // of the setup still runs.
            bool result = (GameStats.Instance.RunType == RunTypes.Tutorial) ? true : base.On(routeEvent);

            // The lookup and controller subscriptions happen only while the field is null, which
            // keeps the handlers from being attached twice when the route opens again.
            if (null == _gameController)
            {
                _gameController = Object.FindObjectOfType<GameController>();
                SubscribeToGameControllerEvents();
            }

            // UI events are re-attached on every call. `SubscribeToUiEvents` removes the handler
            // first, so there is at most one subscription.
            SubscribeToUiEvents();

            // Runs on every activation, after the subscriptions above, so events the controller
            // raises during initialization reach the UI.
            _gameController.Initialize(Context);

            return result;
        }
       

        private void SubscribeToUiEvents()
        {
            Ui.PauseClicked -= Ui_PauseClicked;
            Ui.PauseClicked += Ui_PauseClicked;
        }

        private void SubscribeToGameControllerEvents()
        {
            _gameController.GamePaused += GameController_GamePaused;
            _gameController.PauseEnabled += GameController_PauseEnabled;
            _gameController.PauseDisabled += GameController_PauseDisabled;
            _gameController.BallPositionChanged += GameController_BallPositionChanged;
            _gameController.TutorialStarted += GameController_TutorialStarted;
            _gameController.TutorialDescriptionsFinished += GameController_TutorialDescriptionsFinished;
            _gameController.TutorialRunFinished += GameController_TutorialRun_Finished;
        }

        private void GameController_TutorialRun_Finished(object sender, EventArgs e)
        {
            Ui.EnableTutorialEndText(true);
        }

        private void GameController_TutorialDescriptionsFinished(object sender, EventArgs eventArgs)
        {
            Ui.ShowAfterHide();
        }

        private void GameController_TutorialStarted(object sender, EventArgs e)
        {
            Ui.Hide();
        }

        private void GameController_BallPositionChanged(Ball ball, Vector3 cameraStartPosition)
        {
            // The limits are computed once, by projecting the ball's allowed world x range through
            // `Camera.main` at the ball's current y and z. Later camera moves do not change them.
            if (!HasValidScreenExtents)
            {
                minScreenX = Camera.main.WorldToScreenPoint(new Vector3(ball.Settings.MinimumWorldPositionX,
                    ball.transform.position.y, ball.transform.position.z)).x;
                maxScreenX = Camera.main.WorldToScreenPoint(new Vector3(ball.Settings.MaximumWorldPositionX,
                    ball.transform.position.y, ball.transform.position.z)).x;
            }

            // The camera's x offset since the run started. For example, a camera that started at 0
            // and now sits at 12, with the ball at x 3, gives a marker position of 15.
            var cameraMovement = Camera.main.transform.position.x - cameraStartPosition.x;
            var ballPosition = ball.transform.position;
            
            //calculate where the ball was in relation to starting point
            ballPosition.x += cameraMovement;
            Ui.UpdateBallMarker(ballPosition, minScreenX, maxScreenX);
        }

        private void GameController_PauseDisabled(object sender, EventArgs e)
        {
            Ui.DisablePauseButton();
        }

        private void GameController_PauseEnabled(object sender, EventArgs e)
        {
            Ui.EnablePauseButton();
        }

        private void GameController_GamePaused(object sender, EventArgs e)
        {
            Ui.TriggerPauseMode();
        }

        /// <summary>
        /// The route type passed by the UI is ignored, and the pause request always goes to the
        /// controller.
        /// </summary>
        private void Ui_PauseClicked(RouteTypes routeType)
        {
            _gameController.PauseGame();
        }

        private void GameControllerGameRestart()
        {
            Notify(new DelegateNotification(this, NoteTypes.GameRetry));
        }

        [DelegateInterest(NoteTypes.GameEnd)]
        private void OnGameEnd(DelegateNotification note)
        {
            // Clears the tutorial end text before the result route opens, so it is not left
            // showing under the result overlay.
            Ui.EnableTutorialEndText(false);
            ExecuteRoute(RouteTypes.GameResult);
        }

        [DelegateInterest(NoteTypes.RespawnTransitionStart)]
        private void OnRespawnStart(DelegateNotification note)
        {
            Ui.RespawnStart();
        }

        [DelegateInterest(NoteTypes.RespawnTransitioning)]
        private void OnRespawnTransition(DelegateNotification note)
        {
            // The notification data must be an `ITimer`, or the cast throws
            // `InvalidCastException`. The same rule applies to each typed cast in the handlers
            // below.
            Ui.RespawnTransition((ITimer) note.Data);
        }

        [DelegateInterest(NoteTypes.ControlPadChanged)]
        private void OnControlPadChanged(DelegateNotification note)
        {
            Ui.ControlPadChanged((ControlPad) note.Data);
        }

        [DelegateInterest(NoteTypes.GameStartTransitionStart)]
        private void OnGameStartTransitionStart(DelegateNotification note)
        {
            Ui.GameStart();
        }

        [DelegateInterest(NoteTypes.GameStartTransitioning)]
        private void OnGameStartTransitioning(DelegateNotification note)
        {
            Ui.GameStarting((ITimer) note.Data);
        }

        [DelegateInterest(NoteTypes.GameResume)]
        private void OnGameResume(DelegateNotification note)
        {
            // Resuming shows the same timed countdown as a game start, using the timer that comes
            // with the notification.
            Ui.GameStarting((ITimer) note.Data);
        }

        [DelegateInterest(NoteTypes.ScoreSettingsChanged)]
        private void ScoreSettingsChanged(DelegateNotification note)
        {
            Ui.ScoreSettingsChanged((ScoreSettings) note.Data);
        }

        [DelegateInterest(NoteTypes.LiveGained)]
        private void OnLifeGained(DelegateNotification note)
        {
            // Gaining and losing a life both pass the new life count straight to the same UI
            // update.
            Ui.LivesChanged((int) note.Data);
        }

        [DelegateInterest(NoteTypes.LiveLost)]
        private void OnLifeLost(DelegateNotification note)
        {
            Ui.LivesChanged((int) note.Data);
        }

        [DelegateInterest(NoteTypes.BuffElapsed)]
        private void BuffElapsed(DelegateNotification note)
        {
            Ui.BuffElapsed((Buff) note.Data);
        }

        [DelegateInterest(NoteTypes.BuffCollected)]
        private void BuffCollected(DelegateNotification note)
        {
            Ui.BuffCollected((Buff) note.Data);
        }

        [DelegateInterest(NoteTypes.ScoreChanged)]
        private void ScoreChanged(DelegateNotification note)
        {
            Ui.ScoreChanged((ScoreStats) note.Data);
        }

        [DelegateInterest(NoteTypes.DistanceChanged)]
        private void DistanceChanged(DelegateNotification note)
        {
            Ui.DistanceChanged((float) note.Data);
        }
    }
}
