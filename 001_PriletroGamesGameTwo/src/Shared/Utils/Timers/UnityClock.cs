using UnityEngine;
using Tordedex.Library.Utils;

namespace Priletro.Games.GameTwo.Shared.Utils
{
    public class TimerClockComp : MonoBehaviour, IClock
    {
        public bool IsInitialized
        {
            get;
            protected set;
        }

        private TimerClock clock;
        
		public event ClockTickEventHandler Tick;

		~TimerClockComp() {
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
            clock.Stop();
        }
        
        public void Pause()
        {
            clock.Pause();
        }
    }
}
