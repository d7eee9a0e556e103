namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    /// <summary>
    /// Game timers run on Unity's scaled time and stop while the game is paused; Realtime timers
    /// ignore both. The other names are aliases of these two.
    /// </summary>
    public enum TimerType
    {
        Game,
        Realtime,

        Scaled = Game,
        OnGameTime = Game,
        NormalTimeScale = Game,

        OnRealTime = Realtime,
        NormalUnscaledTime = Realtime
    }
}
