/*
 * Seventeen triggers named for events that match GameState names, such as StartingCompleted for
 * Starting; the enum itself holds no transitions.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    public enum GameTrigger
    {
        StartTutorial,
        StartGame,
        StartWithConfigTrackList,
        SkipTutorial,
        StartTutorialRun,
        EndTutorialRun,
        EndTutorial,
        GameInitialized,
        StartingCompleted,
        LostLife,
        PauseGame,
        LostAllLives,
        RespawningCompleted,
        RestartGame,
        CancelGame,
        ResumingCompleted,
        EndingCompleted
    }
}
