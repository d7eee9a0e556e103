/*
 * Declares the game's state graph, starting from StateMachineStart. It has three entries: the
 * tutorial, a normal start through NotInitialized, and a start from a configured track list. Each
 * entry reaches Starting after initialization, or after StartTutorialRun for the tutorial. Running
 * can branch to Respawning, Paused, Ending or TutorialEnd. Paused returns through Resuming,
 * restarts, or cancels. Ending leads to GameOver, and from there the game is played again or
 * cancelled.
 */
using Priletro.Games.GameTwo.Shared.Utils.StateMachine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class GameTriggerArgs {
	}

	public class GameStateMachine : AbstractStateMachine<GameState, GameTrigger, GameController, GameTriggerArgs> {

		public GameStateMachine(GameController context, string name)
			: base( context, name ) {
			// Turns on transition logging in the base machine.
			Logging = true;
		}

		protected override GameState GetStartState() {
			return GameState.StateMachineStart;
		}

		protected override void ConfigureStateMachine() {
			AddTransition( GameState.StateMachineStart, GameTrigger.StartTutorial, GameState.TutorialStart );
			AddTransition( GameState.StateMachineStart, GameTrigger.StartGame, GameState.NotInitialized );
			AddTransition( GameState.StateMachineStart, GameTrigger.StartWithConfigTrackList, GameState.UseConfigTrackListStart );

			AddTransition( GameState.TutorialStart, GameTrigger.SkipTutorial, GameState.Canceling );
			// The tutorial reuses the normal Starting and Running states.
			AddTransition( GameState.TutorialStart, GameTrigger.StartTutorialRun, GameState.Starting );
			// While the tutorial runs, this is a second exit from Running, beside the normal ones.
			AddTransition( GameState.Running, GameTrigger.EndTutorialRun, GameState.TutorialEnd );
			AddTransition( GameState.TutorialEnd, GameTrigger.EndTutorial, GameState.Ending );

			AddTransition( GameState.NotInitialized, GameTrigger.GameInitialized, GameState.Starting );
			AddTransition( GameState.UseConfigTrackListStart, GameTrigger.GameInitialized, GameState.Starting );
			// Starting, Respawning and Resuming each go back to Running only when their own
			// completion trigger fires.
			AddTransition( GameState.Starting, GameTrigger.StartingCompleted, GameState.Running );

			AddTransition( GameState.Running, GameTrigger.LostLife, GameState.Respawning );

			AddTransition( GameState.Running, GameTrigger.PauseGame, GameState.Paused );
			AddTransition( GameState.Running, GameTrigger.LostAllLives, GameState.Ending );

			AddTransition( GameState.Respawning, GameTrigger.RespawningCompleted, GameState.Running );

			// From Paused, StartGame means resume, and the game goes through Resuming rather than
			// Starting.
			AddTransition( GameState.Paused, GameTrigger.StartGame, GameState.Resuming );
			AddTransition( GameState.Paused, GameTrigger.RestartGame, GameState.Restarting );
			AddTransition( GameState.Paused, GameTrigger.CancelGame, GameState.Canceling );

			AddTransition( GameState.Resuming, GameTrigger.ResumingCompleted, GameState.Running );

			// A restart reaches Starting only after StartGame is fired again from Restarting.
			AddTransition( GameState.Restarting, GameTrigger.StartGame, GameState.Starting );

			AddTransition( GameState.Ending, GameTrigger.EndingCompleted, GameState.GameOver );

			AddTransition( GameState.GameOver, GameTrigger.StartGame, GameState.Starting );
			AddTransition( GameState.GameOver, GameTrigger.CancelGame, GameState.Canceling );
		}
	}
}
