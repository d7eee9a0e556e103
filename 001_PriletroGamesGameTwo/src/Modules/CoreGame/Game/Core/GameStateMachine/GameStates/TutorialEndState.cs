/*
 * Winds down the tutorial run: on entry it disables pause, keeps controls enabled, brings the ball
 * to a stop and eases the camera to a halt. After a configured delay, a game timer calls
 * EndTutorial on the controller. Until then, each Execute keeps the distance score and ball marker
 * updated while the ball slows.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine.GameStates
{
    public class TutorialEndState : BaseGameState
    {
        public TutorialEndState(GameController context)
            : base(context)
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();
            Context.OnPauseDisabled();
            Context.EnableControls(true, true);
            Context.RollToAStop();
            Context.GameCamera.Stop(Context.GameSettings.TutorialEndAnimation.Duration, Context.GameSettings.TutorialEndAnimation.EaseType);
            // The Delay is separate from the camera's Duration, so EndTutorial fires when this
            // timer elapses whether or not the camera ease has finished.
            TimerFactory.Instance.CreateTimer(TimerType.Game, Context.GameSettings.TutorialEndAnimation.Delay, OnTutorialEnded);
        }

        private void OnTutorialEnded(ITimer timer)
        {
            Context.EndTutorial();
        }

        public override void Execute()
        {
            base.Execute();
            Context.ScoreController.UpdateDistanceScore(Context.Distance);
            Context.UpdateBallMarker();
        }
    }
}
