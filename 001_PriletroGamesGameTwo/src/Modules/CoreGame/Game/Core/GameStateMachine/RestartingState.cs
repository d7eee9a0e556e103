/*
 * Prepares a retry: stops the controller's timers, resets the time scale and stops the camera at
 * once with zero duration. It then refreshes the ball marker and broadcasts GameRetry, which
 * ScoreController answers by resetting the score.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    public class RestartingState : BaseGameState
    {
        public RestartingState(GameController context)
            : base(context)
        { }

        public override void OnEnter()
        {
            base.OnEnter();
            Context.StopTimers();
            Shared.Utils.TimeScaleUtils.ResetTimeScale();
            Context.GameCamera.Stop(0, Context.GameSettings.GameEndAnimation.EaseType);
            Context.UpdateBallMarker();
            Context.Notify(new DelegateNotification(this, NoteTypes.GameRetry));
        }
    }
}
