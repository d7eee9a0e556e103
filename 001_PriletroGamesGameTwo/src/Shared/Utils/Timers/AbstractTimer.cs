/*
 * A timer driven by the clock's ticks. While started and not paused, each tick adds the
 * implementation's delta time to ElapsedTime, raises Ticked once per full Interval, and raises
 * Elapsed and ends when ElapsedTime reaches Duration. Stop ends it without Elapsed. Dispose
 * leaves the clock and drops all handlers, so a disposed timer raises no more events.
 */
using System;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    public abstract class AbstractTimer : ITimer
    {
        private readonly IClock _clock;

        /// <summary>
        /// True exactly while OnClockTick is subscribed to the clock; Start and End keep the flag
        /// and the subscription in step.
        /// </summary>
        private bool _isRunning;
        private bool _isPaused;

        public event TimerEventHandler Started;
        public event TimerEventHandler Stopped;
        public event TimerEventHandler Elapsed;
        public event TimerEventHandler Ticked;

        protected AbstractTimer(IClock clock)
        {
            _clock = clock;
        }

        public abstract float InternalTime { get; }
        protected abstract float InternalTimeScale { get; }
        protected abstract float InternalDeltaTime { get; }

        public float Duration { get; set; }
        public float Interval { get; set; }
        public object Data { get; set; }

        public bool IsElapsed { get; private set; }
        public float ElapsedTime { get; private set; }

        public float RemainingTime
        {
            get { return Math.Max(0f, Duration - ElapsedTime); }
        }

        public float DeltaTime
        {
            get { return InternalDeltaTime; }
        }

        public float TimeScale
        {
            get { return InternalTimeScale; }
        }

        public int Ticks { get; private set; }

        public int MaxTickCount
        {
            // The number of whole intervals that fit in Duration. For example, Duration 5 and
            // Interval 2 give 2; a zero or negative Interval gives 0.
            get { return Interval > 0f ? (int)(Duration / Interval) : 0; }
        }

        public void Start()
        {
            if (_isRunning)
            {
                return;
            }

            // The counters are zeroed on every Start, so a restarted timer counts from zero, while
            // Pause and Resume keep them.
            Reset();
            _isRunning = true;
            // Clears any Pause made before Start.
            _isPaused = false;
            _clock.Tick += OnClockTick;

            Raise(Started);
        }

        public void Stop()
        {
            if (!_isRunning)
            {
                return;
            }

            // Stop ends the timer without raising Elapsed.
            End();

            Raise(Stopped);
        }

        public void Pause()
        {
            _isPaused = true;
        }

        public void Resume()
        {
            _isPaused = false;
        }

        public void Restart()
        {
            // Stop raises Stopped only if the timer was running; Start then always raises Started,
            // since End has cleared _isRunning.
            Stop();
            Start();
        }

        public void Reset()
        {
            // Reset alone does not stop a running timer; it only zeroes the counters.
            ElapsedTime = 0f;
            Ticks = 0;
            IsElapsed = false;
        }

        public void Dispose()
        {
            // Unlike Stop, Dispose raises no Stopped.
            End();

            Started = null;
            Stopped = null;
            Elapsed = null;
            Ticked = null;
        }

        private void OnClockTick(float time)
        {
            if (_isPaused)
            {
                return;
            }

            ElapsedTime += InternalDeltaTime;

            // Catches up on every interval passed in one long tick. With Interval 1 and
            // ElapsedTime jumping from 0.5 to 3.2, Ticked is raised 3 times. With a Duration,
            // ticks stop at MaxTickCount; without one, they go on.
            while (Interval > 0f && ElapsedTime >= (Ticks + 1) * Interval && (Duration <= 0f || Ticks < MaxTickCount))
            {
                Ticks++;
                Raise(Ticked);
            }

            // A Duration of 0 or less means the timer never elapses by itself and runs until Stop
            // or Dispose.
            if (Duration > 0f && ElapsedTime >= Duration)
            {
                IsElapsed = true;
                // Unsubscribes before raising Elapsed, so an Elapsed handler may call Start to run
                // the timer again.
                End();

                Raise(Elapsed);
            }
        }

        private void End()
        {
            if (_isRunning)
            {
                _clock.Tick -= OnClockTick;
            }

            _isRunning = false;
        }

        private void Raise(TimerEventHandler handler)
        {
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
