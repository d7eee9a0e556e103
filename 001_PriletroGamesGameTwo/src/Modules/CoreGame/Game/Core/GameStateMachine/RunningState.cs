/*
 * Active gameplay state. On entry it records a realtime start and enables pause and controls. Each
 * Execute costs a life on the frame the ball drops behind the camera's visible Z, then updates the
 * distance score and ball marker. On exit it adds the elapsed realtime to the run's RunningTime
 * and disables pause and player control.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    /// <summary>
    /// Trigger args for entering RunningState; ResumingState sets ContinueBallMovement to true so
    /// the ball keeps its movement after a pause.
    /// </summary>
    public class RunningStateArgs : GameTriggerArgs
    {
        public bool ContinueBallMovement;
    }

    public class RunningState : BaseGameState
    {
        private float _runningStart;
        private float _runningEnd;
        private bool _continueBallMovement;
        /// <summary>
        /// Starts true, so a ball already out of view on the first Execute counts as having just
        /// left the screen.
        /// </summary>
        private bool _isVisible = true;

        /// <summary>
        /// Without args, _continueBallMovement stays false.
        /// </summary>
        public RunningState(GameController context) : base(context)
        {
        }

        public RunningState(GameController context, RunningStateArgs args) : base(context)
        {
            _continueBallMovement = args.ContinueBallMovement;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _runningStart = Time.realtimeSinceStartup;
            Context.OnPauseEnabled();
            Context.EnableControls(true, _continueBallMovement);
        }

        public override void OnExit()
        {
            base.OnExit();
            _runningEnd = Time.realtimeSinceStartup;
            // Difference of two realtime readings; for example, start 12.5 and end 47.0 add 34.5
            // seconds. Each pass through this state adds to the same total.
            var time = TimeSpan.FromSeconds(_runningEnd) - TimeSpan.FromSeconds(_runningStart);
            GameStats.Instance.Score.RunningTime += Convert.ToSingle(time.TotalSeconds);
            Context.OnPauseDisabled();
            Context.EnableControls(false, _continueBallMovement);
        }

        public override void Execute()
        {
            base.Execute();

            if (HasPlayerLeftScreen())
            {
                Context.Lives--;
            }

            Context.ScoreController.UpdateDistanceScore(Context.Distance);
            Context.UpdateBallMarker();
        }

        /// <summary>
        /// Edge-triggered: returns true only on the frame the ball goes from visible to hidden.
        /// While it stays hidden, later calls refresh _isVisible and return false, so one exit
        /// costs exactly one life.
        /// </summary>
        private bool HasPlayerLeftScreen()
        {
            if (!_isVisible)
            {
                _isVisible = IsPlayerVisible();
                return false;
            }

            _isVisible = IsPlayerVisible();

            return !_isVisible;
        }

        private bool IsPlayerVisible()
        {
            return this.Context.Ball.transform.position.z > MinimumVisibleZ;
        }

        /// <summary>
        /// The ball is visible only when strictly beyond this value; for example, camera z 100 and
        /// offset 5 need ball z above 105.
        /// </summary>
        private float MinimumVisibleZ
        {
            get
            {
                return this.Context.GameCamera.transform.position.z +
                       this.Context.GameSettings.Camera.ZFrustumOffset;
            }
        }
    }
}
