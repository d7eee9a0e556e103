using System.Collections.Generic;
using Tordedex.Library.Utils;
using Xunit;

namespace GameTwo.Tests.Library
{
    public class TimerTests
    {
        private class ManualClock : IClock
        {
            public event ClockTickEventHandler Tick;
            public void Initialize() { }
            public void Stop() { }
            public void Pause() { }
            public void Advance(float time) { Tick(time); }
        }

        [Fact]
        public void TimerTicksItsRepetitionsOnTheClockThenElapsesOnce()
        {
            var clock = new ManualClock();
            Timer.GetInstance().Initialize(clock, 0f);
            var events = new List<string>();

            Timer.Create(250, 2, t => events.Add("tick " + t.Ticks), t => events.Add("elapsed"));
            for (var i = 1; i <= 30; i++)
                clock.Advance(i * 0.1f);

            Assert.Equal(new[] { "tick 1", "tick 2", "elapsed" }, events);
        }
    }
}
