/*
 * Names of the notes that parts of the app send to one another, grouped as commands, application,
 * game, collectables, score and time scale.
 */
namespace Priletro.Games.GameTwo.Shared
{
    public enum NoteTypes
    {
        // commands
        MainComponentInitialized,
        /// <summary>
        /// Command notes start the commands whose [CommandInterest] names them. MainComponent sends
        /// MainComponentInitialized at Start.
        /// </summary>
        InitializeAllModules,
        InitializeStartupModuleCommand,
        InitializeWelcomeModuleCommand,
        InitializeLobbyModuleCommand,
        InitializeAmbassadorsModuleCommand,
        InitializeCoreGameModuleCommand,
        InitializeHighscoreModuleCommand,
        InitializeSocialModuleCommand,
        InitializeHelpModuleCommand,
        /// <summary>
        /// MainComponent sends this at Start instead when the scene's StartNote names it.
        /// </summary>
        InitializeRoutingTestModuleCommand,
        StartupModuleMacroCommand,
        /// <summary>
        /// Each value is numbered by its position from 0, so inserting a member anywhere shifts the
        /// number of every member after it.
        /// </summary>
        StartupModuleMacroCommandFinished,
        LogonMacroCommand,
        RefreshLoginTokenCommand,

        // application
        ButtonClicked,
        CultureChanged,
        AudioSettingsChanged,
        AmbassadorChanged,
        FacebookLoggedIn,
        TickerElementStart,
        TickerElementEnd,

        // game
        GameStartTransitionStart,
        GameStartTransitioning,
        RespawnTransitionStart,
        RespawnTransitioning,
        PauseGame,
        GameResume,
        GameRetry,
        GameEnd,
        FinalScoreShown,
        TrackEntered,
        BorderCrossed,
        DistanceChanged,
        ControlPadChanged,
        SpecialSurfaceEnter,
        SpecialSurfaceExit,
        DeadlyObstacleHit,
        LiveGained,
        LiveLost,

        // collectables
        ElementCollected,
        CoinCollected,
        CountryCollectionCoinCollected,
        ExtraLiveCollected,
        ScoreMultiplierCollected,
        BuffCollected,
        BuffElapsed,

        // score
        ScoreChanged,
        ScoreSettingsChanged,

        // time scale
        TimeScaleIncreased,
        TimeScaleDecreased,
        TimeScaleReset,
        TimeScaleToggled
    }
}
