/*
 * Normal-run setup state. It disables pausing, starts the track generator, initializes the game,
 * and marks the run as Normal. It fires GameInitialized last, so Starting is entered only after
 * setup.
 */
using Priletro.Games.GameTwo.Shared.Data.Stats;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class NotInitializedState : BaseGameState {
		public NotInitializedState( GameController context )
			: base( context ) {
		}

		public override void OnEnter() {
			base.OnEnter();
			Context.OnPauseDisabled();
			Context.StartTrackGenerator();
			Context.InitializeGame();
			GameStats.Instance.RunType = RunTypes.Normal;
			Context.Trigger( GameTrigger.GameInitialized );
		}
	}
}
