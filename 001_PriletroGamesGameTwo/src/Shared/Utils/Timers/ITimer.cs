using System;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    /// <summary>
    /// A countdown of Duration seconds that ticks every Interval seconds.
    /// </summary>
    public interface ITimer : IDisposable
    {
        event TimerEventHandler Started;
        event TimerEventHandler Stopped;
        event TimerEventHandler Elapsed;
        event TimerEventHandler Ticked;

        /// <summary>
        /// Seconds until Elapsed; a running timer may be extended. 0 never elapses.
        /// </summary>
        float Duration { get; set; }

        /// <summary>
        /// Seconds between two Ticked events; 0 never ticks.
        /// </summary>
        float Interval { get; set; }

        object Data { get; set; }

        bool IsElapsed { get; }
        float ElapsedTime { get; }
        float RemainingTime { get; }
        float DeltaTime { get; }
        float TimeScale { get; }
        int Ticks { get; }
        int MaxTickCount { get; }

        void Start();
        void Stop();
        void Pause();
        void Resume();
        void Restart();
        void Reset();
    }
}
