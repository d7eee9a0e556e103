/*
 * Example game states, each mapped by StateFor to the IState class created for it, with triggers
 * for the transitions.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    public enum GameState
    {
        [StateFor(typeof(StartState))]
        Start,
        [StateFor(typeof(RunningState))]
        Running,
        [StateFor(typeof(PauseState))]
        Pause,
        [StateFor(typeof(EndState))]
        End
    }

    public enum GameTrigger
    {
        StartGame,
        PauseGame,
        EndGame
    }
}
