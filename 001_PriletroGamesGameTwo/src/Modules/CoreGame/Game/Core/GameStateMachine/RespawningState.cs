/*
 * Puts the ball back on a freshly spawned respawn track after a life is lost, then waits for a
 * swipe before counting down to RespawningCompleted. OnEnter places the ball, pans the camera and
 * starts a realtime timer as long as the pan. When it fires, OnRespawnStart subscribes to Swiping
 * and sends RespawnTransitionStart. The first swipe unsubscribes and starts a ticking delay timer
 * whose trigger fires RespawningCompleted. That timer is sent with RespawnTransitioning. OnExit
 * unsubscribes again and lets the camera continue.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    public class RespawningState : BaseGameState
    {
        /// <summary>
        /// Both values are fixed from the args at construction: the ball's start height, and the
        /// offset subtracted from the ball's position to get the camera target.
        /// </summary>
        private Vector3 _ballStartPosition;
        private Vector3 _cameraStartOffset;

        public RespawningState(GameController context, RespawningStateArgs args)
            : base(context)
        {
            _ballStartPosition = args.BallStartPosition;
            _cameraStartOffset = args.CameraStartOffset;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            Vector3 ballTrackPos = TrackGenerator.GetInstance().SpawnRespawnTrack();
            // Only X and Z come from the spawned track; Y is forced to the stored start height.
            // For example, track (1, 0, 200) with start y 0.5 gives (1, 0.5, 200).
            ballTrackPos.y = _ballStartPosition.y;

            Context.Ball.transform.position = ballTrackPos;

            Context.GameCamera.MoveTo(ballTrackPos - _cameraStartOffset, Context.GameSettings.LiveLossSettings.CameraAnimation.Duration, Context.GameSettings.LiveLossSettings.CameraAnimation.EaseType);
            // Uses the same Duration as the camera move, so swipes are only listened for once the
            // pan is over.
            Context.AddTimer(TimerType.Realtime, Context.GameSettings.LiveLossSettings.CameraAnimation.Duration, OnRespawnStart);

            Context.UpdateBallMarker();
        }

        private void OnStarting(Vector2 mouseposition, Vector2 mousedelta)
        {
            // Unsubscribing first makes the handler one-shot, so further swipes during the
            // countdown cannot start a second timer.
            InputHandler.Instance.Swiping -= OnStarting;
            StartDelayTimer();
        }

        private void StartDelayTimer()
        {
            ITimer delayTimer = Context.AddTimer(TimerType.Realtime,
                Context.GameSettings.LiveLossSettings.PauseDuration, Context.TimerTrigger(GameTrigger.RespawningCompleted, null),
                    Context.GameSettings.GameStartDelayTickInterval);

            Context.Notify(new DelegateNotification(this, NoteTypes.RespawnTransitioning, delayTimer));
        }

        private void OnRespawnStart(object data)
        {
            InputHandler.Instance.Swiping += OnStarting;
            Context.Notify(new DelegateNotification(this, NoteTypes.RespawnTransitionStart));
        }

        public override void OnExit()
        {
            base.OnExit();
            // Covers leaving the state before any swipe; removing a handler that was never added
            // to a C# event has no effect.
            InputHandler.Instance.Swiping -= OnStarting;

            Context.GameCamera.Continue();
        }
    }
}
