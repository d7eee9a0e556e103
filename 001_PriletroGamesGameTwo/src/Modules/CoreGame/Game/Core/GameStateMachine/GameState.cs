/*
 * Names every state of the game's state machine, from StateMachineStart through TutorialEnd. Each
 * value's StateFor attribute points to the class with the same name plus State, and every value
 * here has one, so a new value needs its own state class in the attribute. Members take implicit
 * values 0 to 13 in listed order, so reordering them changes their numbers.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine.GameStates;
using Priletro.Games.GameTwo.Shared.Utils.StateMachine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    public enum GameState
    {
        [StateFor(typeof(StateMachineStartState))]
        StateMachineStart,
        [StateFor(typeof(TutorialStartState))]
        TutorialStart,
        [StateFor(typeof(NotInitializedState))]
        NotInitialized,
        [StateFor(typeof(UseConfigTrackListStartState))]
        UseConfigTrackListStart,
        [StateFor(typeof(StartingState))]
        Starting,
        [StateFor(typeof(RunningState))]
        Running,
        [StateFor(typeof(RespawningState))]
        Respawning,
        [StateFor(typeof(PausedState))]
        Paused,
        [StateFor(typeof(ResumingState))]
        Resuming,
        [StateFor(typeof(RestartingState))]
        Restarting,
        [StateFor(typeof(CancelingState))]
        Canceling,
        [StateFor(typeof(EndingState))]
        Ending,
        [StateFor(typeof(GameOverState))]
        GameOver,
        [StateFor(typeof(TutorialEndState))]
        TutorialEnd
    }
}
