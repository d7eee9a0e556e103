/*
 * Sets up a new run and waits for the first swipe. On entry it zeroes RunningTime, restarts the
 * track generator, resets the game, refreshes the marker, sends GameStartTransitionStart and
 * subscribes to Swiping. The first swipe unsubscribes and starts a realtime countdown of
 * GameStartDelay, ticking at the configured interval, which fires StartingCompleted. That timer is
 * sent with GameStartTransitioning for the countdown display. On exit the handler is removed and
 * the camera starts following the player.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    public class StartingState : BaseGameState
    {
        public StartingState(GameController context)
            : base(context)
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();
            GameStats.Instance.Score.RunningTime = 0;
            TrackGenerator.GetInstance().Restart();
            Context.ResetGame();
            Context.UpdateBallMarker();

            Context.Notify(new DelegateNotification(this, NoteTypes.GameStartTransitionStart));

            // Subscribed only after the reset, so a swipe cannot start the countdown before the
            // game is reset.
            InputHandler.Instance.Swiping += OnStarting;
        }

        private void OnStarting(Vector2 mouseposition, Vector2 mousedelta)
        {
            // One-shot: removed before the timer starts, so repeated swipes create only one
            // countdown.
            InputHandler.Instance.Swiping -= OnStarting;
            StartDelayTimer();
        }

        private void StartDelayTimer()
        {
            ITimer delayTimer = Context.AddTimer(TimerType.Realtime, Context.GameSettings.GameStartDelay, Context.TimerTrigger(GameTrigger.StartingCompleted, null),
                Context.GameSettings.GameStartDelayTickInterval);

            Context.Notify(new DelegateNotification(this, NoteTypes.GameStartTransitioning, delayTimer));
        }

        public override void OnExit()
        {
            base.OnExit();
            // Covers leaving before any swipe; removing an absent handler from a C# event does
            // nothing.
            InputHandler.Instance.Swiping -= OnStarting;
            Context.GameCamera.FollowPlayer();
        }
    }
}
