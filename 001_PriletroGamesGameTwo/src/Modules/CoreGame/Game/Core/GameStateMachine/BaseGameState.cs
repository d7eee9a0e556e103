/*
 * Common base for game states, binding the GameController context and GameTriggerArgs. Its empty
 * OnEnter lets subclasses call base.OnEnter.
 */
using Priletro.Games.GameTwo.Shared.Utils.StateMachine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class BaseGameState : BaseState<GameController, GameTriggerArgs> {

		public BaseGameState( GameController context )
			: base( context ) {
		}

		public override void OnEnter() {
		}
	}
}
