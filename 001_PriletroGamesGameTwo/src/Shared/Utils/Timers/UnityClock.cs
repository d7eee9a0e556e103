using UnityEngine;
using Tordedex.Library.Utils;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    /// <summary>
    /// The clock of the game's timers: it ticks on every frame until it is paused or stopped.
    /// Initialize also starts the library's TimerClock for the library Timer.
    /// </summary>
    public class UnityClock : MonoBehaviour, IClock
    {
        public bool IsInitialized
        {
            get;
            protected set;
        }

        public bool IsRunning
        {
            get;
            protected set;
        }

        private TimerClock clock;
        
		public event ClockTickEventHandler Tick;

		~UnityClock() {
			if(clock != null) {
				clock.Stop();
			}
		}

        public void Initialize()
        {
			if(IsInitialized) return;
			IsInitialized = true;
            clock = new TimerClock();

			clock.Initialize();
            Timer.GetInstance().Initialize(clock, Time.realtimeSinceStartup);
        }
        
        public void Stop()
        {
            IsRunning = false;
            clock.Stop();
        }
        
        public void Pause()
        {
            IsRunning = false;
            clock.Pause();
        }

        protected virtual void Awake()
        {
            IsRunning = true;
        }

        protected virtual void Update()
        {
            var handler = Tick;
            if (IsRunning && handler != null)
            {
                handler(Time.realtimeSinceStartup);
            }
        }
    }
}
