/*
 * Checks Timer against a ManualClock that the test advances in 0.1 s steps, so every tick falls on
 * a whole step instead of real time. The interval 250 behaves as milliseconds. A separate case
 * checks that TimerClock goes on raising Tick after its last handler is removed and a new one
 * added.
 */
using System.Collections.Generic;
using ManualResetEventSlim = System.Threading.ManualResetEventSlim;
using Thread = System.Threading.Thread;
using Tordedex.Library.Utils;
using Xunit;

namespace GameTwo.Tests.Library
{
    public class TimerTests
    {
        private class ManualClock : IClock
        {
            public event ClockTickEventHandler Tick;
            public float Now;
            public void Initialize() { }
            public void Stop() { }
            public void Pause() { }
            /// <summary>
            /// Each step adds to Now and passes the new total to the Tick subscribers.
            /// </summary>
            public void Advance(float step) { Now += step; Tick(Now); }
        }

        // The Timer is a singleton that keeps the first clock it is given, so every case drives that one.
        private static readonly ManualClock Clock = new ManualClock();

        [Fact]
        public void TimerTicksItsRepetitionsOnTheClockThenElapsesOnce()
        {
            // Now keeps growing across cases because Clock is shared, so the timer is started from
            // its current value.
            Timer.GetInstance().Initialize(Clock, Clock.Now);
            var events = new List<string>();

            Timer.Create(250, 2, t => events.Add("tick " + t.Ticks), t => events.Add("elapsed"));
            // 30 steps make 3 s, well past the two 250 ms repetitions, yet "elapsed" must be
            // recorded once.
            for (var i = 1; i <= 30; i++)
                Clock.Advance(0.1f);

            Assert.Equal(new[] { "tick 1", "tick 2", "elapsed" }, events);
        }

        [Theory]
        [InlineData(0, 3, 6)]
        [InlineData(500, 8, 11)]
        public void TimerTicksEveryIntervalAfterItsDelay(int delay, int firstTickStep, int secondTickStep)
        {
            Timer.GetInstance().Initialize(Clock, Clock.Now);
            var ticks = new List<int>();
            var step = 0;

            // With delay 0, the ticks fall on step 3 (0.3 s ≥ 0.25) and step 6 (0.6 ≥ 0.5). With
            // delay 500, they fall on step 8 (0.8 ≥ 0.75) and step 11 (1.1 ≥ 1.0).
            Timer.Create(250, 2, delay, true).Ticked += t => ticks.Add(step);
            for (step = 1; step <= 12; step++)
                Clock.Advance(0.1f);

            Assert.Equal(new[] { firstTickStep, secondTickStep }, ticks);
        }

        [Fact]
        public void ClockKeepsTickingAfterItsLastHandlerIsRemoved()
        {
            var clock = new TimerClock();
            clock.Initialize();
            var firstTicked = new ManualResetEventSlim();
            var ticked = new ManualResetEventSlim();
            ClockTickEventHandler first = time => firstTicked.Set();

            clock.Tick += first;
            Assert.True(firstTicked.Wait(5000));
            clock.Tick -= first;
            // Lets the clock run for a while with no handler before the new one subscribes.
            Thread.Sleep(50);
            clock.Tick += time => ticked.Set();

            Assert.True(ticked.Wait(5000));
            // Stops the real clock so it does not keep ticking into later tests.
            clock.Stop();
        }
    }
}
