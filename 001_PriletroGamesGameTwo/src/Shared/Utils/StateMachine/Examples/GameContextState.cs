/*
 * Example states whose StateFor attributes name the IState class to create for each one. The
 * triggers name the moves between them.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    public enum GameContextState
    {
        [StateFor(typeof(StartContextState))]
        Start,
        [StateFor(typeof(RunningContextState))]
        Running,
        [StateFor(typeof(PauseContextState))]
        Pause,
        [StateFor(typeof(EndContextState))]
        End
    }

    public enum GameContextTrigger
    {
        StartGame,
        PauseGame,
        EndGame
    }
}
