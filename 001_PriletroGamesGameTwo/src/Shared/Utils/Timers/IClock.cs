using Tordedex.Library.Utils;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    /// <summary>
    /// The beat of the game's timers: Tick comes once per frame on the main thread.
    /// </summary>
    public interface IClock
    {
        event ClockTickEventHandler Tick;

        void Initialize();
        void Stop();
        void Pause();
    }
}
