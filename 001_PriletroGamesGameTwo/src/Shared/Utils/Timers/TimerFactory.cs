/*
 * Hands out countdown timers, choosing a game-time or real-time implementation by type, and keeps
 * a shared list of the ones currently running so that one pause flag can reach them. Every
 * creation path builds the timer, sets its handler and data, then attaches Started, Elapsed and
 * Stopped listeners. Those listeners add the timer to the list when it starts and remove it when
 * it elapses or stops. Setting IsPaused walks that list and pauses or resumes only entries of type
 * Game. Timers created before Initialize receive a null clock, and Reset disposes and stops every
 * tracked timer and empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    public class TimerFactory
    {
        /// <summary>
        /// Pairs a timer with its type so pausing can filter by type. AddListeners makes exactly
        /// one entry per timer, and that same object is what AddTimer and RemoveTimer look for in
        /// the list.
        /// </summary>
        protected class TimerEntry
        {
            public TimerType Type;
            public ITimer Timer;
        }

        private bool isPaused;                
        private IClock clock;
        /// <summary>
        /// Holds only timers that have started and not yet elapsed or stopped.
        /// </summary>
        private List<TimerEntry> timers = new List<TimerEntry>();
        private static TimerFactory instance;

        public TimerFactory()
        {
        }

        public bool IsPaused
        {
            get
            {
                return isPaused;
            }
            set
            {
                // Setting the current value again does nothing, so timers are never paused or
                // resumed twice by repeated sets.
                if (value == isPaused)
                {
                    return;
                }
                isPaused = value;
                if(isPaused)
                {
                    PauseGameTimers();
                }
                else
                {
                    ResumeGameTimers();
                }
            }
        }
        
        /// <summary>
        /// The instance is created on first access, but it has no clock until Initialize is called
        /// on it.
        /// </summary>
        public static TimerFactory Instance
        {
            get
            {
                if (instance==null)
                {
                    instance = new TimerFactory();
                }
                return instance;
            }
        }

        public void Initialize(IClock clock)
        {            
            this.clock = clock;

        }

        /// <summary>
        /// Creates a timer of a specified type and duration
        /// </summary>
        /// <param name="type">Type of timer</param>
        /// <param name="duration">Duration of the timer</param>
        /// <param name="elapsedHandler">Event handler that will be invoked when the timer elapses</param>
        /// <param name="autoStart">Should the timer automatically start</param>
        /// <param name="data">Optional data that can be assigned to a timer</param>
        /// <returns>Timer</returns>
        public ITimer CreateTimer(TimerType type, float duration, TimerEventHandler elapsedHandler, bool autoStart = true, object data = null)
        {
            // The caller's handler is subscribed before InitializeTimer, so it is already attached
            // if autoStart starts the timer.
            var timer = GetTimer(type);
            timer.Duration = duration;             
            timer.Elapsed += elapsedHandler;
                                                                                    
            InitializeTimer(timer, type, autoStart, data);
                            
            return timer;            
        }


        /// <summary>
        /// Creates a timer of a specified type and duration, which produces tick events 
        /// </summary>
        /// <param name="type">Type of timer</param>
        /// <param name="duration">Duration of the timer</param>
        /// <param name="tickInterval">Tick event interval</param>
        /// <param name="elapsedHandler">Event handler that will be invoked when the timer elapses</param>
        /// <param name="autoStart">Should the timer automatically start</param>
        /// <param name="data">Optional data that can be assigned to a timer</param>
        /// <returns>Timer</returns>
        public ITimer CreateTimer(TimerType type, float duration, float tickInterval, TimerEventHandler elapsedHandler, bool autoStart = true, object data = null)
        {
            var timer = GetTimer(type);
            timer.Duration = duration;
            timer.Elapsed += elapsedHandler;
            timer.Interval = tickInterval;

            InitializeTimer(timer, type, autoStart, data);

            return timer;
        }

        /// <summary>
        /// Creates a timer of a specified type 
        /// </summary>
        /// <param name="type">Type of timer</param>        
        /// <param name="autoStart">Should the timer automatically start</param>
        /// <param name="data">Optional data that can be assigned to a timer</param>
        /// <returns>Timer</returns>
        public ITimer CreateTimer(TimerType type, bool autoStart = true, object data = null)
        {            
            // No duration or handler is set here, so the caller must configure the returned timer
            // itself; with autoStart left true, the timer is started before the caller can do so.
            var timer = GetTimer(type);
            
            InitializeTimer(timer, type, autoStart, data);

            return timer;
        }

        #region Private methods

        private void InitializeTimer(ITimer timer, TimerType type, bool autoStart=true, object data=null)
        {
            timer.Data = data;

            // Listeners must be attached before Start, otherwise the Started event would fire
            // unheard and the timer would never enter the list.
            AddListeners(type, timer);

            if (autoStart)
            {
                timer.Start();
            }

            // Also runs when autoStart is false, so a Game timer created during a pause is paused
            // even though it is not yet tracked.
            if (DoPauseTimer(type))
            {
                timer.Pause();
            }
        }

        public void Reset()
        {
            lock (timers)
            {
                foreach(var timerEntry in timers)
                {
                    timerEntry.Timer.Dispose();
                    timerEntry.Timer.Stop();
                }
                timers.Clear();
            }            
        }

        private ITimer GetTimer(TimerType type)
        {               
            // Any other type falls back to a real-time timer.
            switch(type)
            {
                case TimerType.Game:
                    return new ScaledTimer(clock);

                case TimerType.Realtime:
                    return new RealtimeTimer(clock);                 
            }
            return new RealtimeTimer(clock);
        }

        private void AddListeners(TimerType type, ITimer timer)
        {
            // The one entry is captured by all three handlers, so add and remove always refer to
            // the same object.
            var entry = new TimerEntry { Timer= timer, Type = type };

            // Timers that are not Realtime are paused when TimerFactory is paused
            timer.Started += (t) =>
            {
                // Checks the pause flag at start time, so a timer started later while paused is
                // paused at once.
                if (DoPauseTimer(type))
                {
                    timer.Pause();
                }
                AddTimer(entry);
            };

            // Remove the timer from the list when it elapses
            timer.Elapsed += (t) => {
                RemoveTimer(entry);
            };
            
            timer.Stopped += (t) =>
            {
                RemoveTimer(entry);
            };
        }
        
        private void AddTimer(TimerEntry timerEntry)
        {
            lock (timers)
            {
                // Skips an entry already present, so starting the same timer again adds no
                // duplicate.
                if (!timers.Contains(timerEntry))
                {
                    timers.Add(timerEntry);
                }
            }
        }

        private void RemoveTimer(TimerEntry timerEntry)
        {
            lock (timers)
            {
                if (timers.Contains(timerEntry))
                {
                    timers.Remove(timerEntry);
                }
            }
        }

        private bool DoPauseTimer(TimerType type)
        {
            // For example, while paused a Game timer gives true and a Realtime timer gives false;
            // while not paused the result is always false.
            return isPaused && type != TimerType.Realtime;
        }

        private void PauseGameTimers()
        {
            // Filters for Game explicitly, so a type other than Game or Realtime is paused by
            // DoPauseTimer at start but not reached here.
            var gameTimers = timers.Where((t) => {
                return t.Type == TimerType.Game;
            });
            foreach (var gameTimer in gameTimers)
            {
                gameTimer.Timer.Pause();
            }
        }

        private void ResumeGameTimers()
        {
            // Only tracked timers are resumed, so a Game timer that was paused before it ever
            // started is not in the list and stays paused.
            var gameTimers = timers.Where((t) => {
                return t.Type == TimerType.Game;
            });
            foreach (var gameTimer in gameTimers)
            {
                gameTimer.Timer.Resume();
            }
        }
        #endregion
    }
}
