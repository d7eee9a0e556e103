/*
 * Game-over lead-in. On entry it finishes the current combo and starts the camera's stop animation
 * with the configured duration and easing. It then sets a Realtime timer for the configured delay
 * that fires EndingCompleted, which the state machine maps to GameOver.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Shared.Utils.Timers;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class EndingStateArgs : GameTriggerArgs {
		public ScoreController ScoreController;
	}

	public class EndingState : BaseGameState {
		public EndingState( GameController context )
			: base( context ) {
		}

		public EndingState( GameController context, EndingStateArgs args )
			: base(context) {
		}

		public override void OnEnter() {
			base.OnEnter();
			Context.ScoreController.FinishCombo();
			Context.GameCamera.Stop( Context.GameSettings.GameEndAnimation.Duration , Context.GameSettings.GameEndAnimation.EaseType );
			// The animation's Delay, not its Duration, decides when EndingCompleted fires.
			Context.AddTimer( TimerType.Realtime , Context.GameSettings.GameEndAnimation.Delay , Context.TimerTrigger( GameTrigger.EndingCompleted ) );
		}
	}
}
