/*
 * On entry it pauses the time scale first and then tells the controller the game is paused.
 */
using Priletro.Games.GameTwo.Shared.Utils;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class PausedState : BaseGameState {
		public PausedState( GameController context )
			: base( context ) {
		}

		public override void OnEnter() {
			base.OnEnter();
			TimeScaleUtils.PauseTimeScale();
			Context.OnGamePaused();
		}
	}
}
