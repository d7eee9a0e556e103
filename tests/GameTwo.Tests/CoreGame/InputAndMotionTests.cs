/*
 * Drives the input handler and the moving components frame by frame on a reset engine, with no
 * scene loaded. Each test builds its objects, advances the engine with fixed steps through
 * Host.Frame, and then checks the recorded swipe events or the resulting transform. The
 * constructor resets the engine and gives the timer factory a new, unpaused clock before every
 * test, so each timer and motion starts from the same state at any step size.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Cameras;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace GameTwo.Tests.CoreGame
{
    /// <summary>The run's input and moving parts, driven on a fresh engine without a scene.</summary>
    [Collection("Engine")]
    public class InputAndMotionTests
    {
        public InputAndMotionTests()
        {
            Host.Reset();
            // The clock is created after the reset so that it belongs to the engine the test then
            // drives.
            TimerFactory.Instance.Initialize(new GameObject("Clock").AddComponent<UnityClock>());
            TimerFactory.Instance.IsPaused = false;
        }

        /// <summary>
        /// Returns the list that the three swipe handlers fill, each entry being the phase name
        /// followed by the delta passed with it.
        /// </summary>
        private static List<string> Swipes()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var input = new GameObject("Input").AddComponent<InputHandler>();
            var events = new List<string>();
            input.SwipeStart += (position, delta) => events.Add("start " + delta);
            input.Swiping += (position, delta) => events.Add("swiping " + delta);
            input.SwipeEnd += (position, delta) => events.Add("end " + delta);
            return events;
        }

        private static void Run(float seconds, float step)
        {
            // Rounding rather than truncating keeps the frame count right when the division lands
            // just below a whole number: 0.1 / 0.01 gives 10 frames and 0.1 / 0.05 gives 2.
            for (var frames = Mathf.RoundToInt(seconds / step); frames > 0; frames--) Host.Frame(step);
        }

        [Theory]
        [InlineData(0.01f)]
        [InlineData(0.05f)]
        public void APressAndAReleaseStartAndEndOneSwipeAtAnyFrameRate(float step)
        {
            var events = Swipes();
            Host.Press(100, 100);
            Run(0.1f, step);
            Host.Release();
            Run(0.1f, step);
            // One press and one release must give exactly one start and one end, whether the 0.1
            // seconds take 10 frames or 2.
            Assert.Single(events, e => e.StartsWith("start"));
            Assert.Single(events, e => e.StartsWith("end"));
        }

        [Fact]
        public void SwipingPassesHowFarThePointerMovedSinceTheLastFrame()
        {
            var events = Swipes();
            Host.Press(100, 100);
            Host.Frame(0.05f);
            Host.Move(130, 110);
            Host.Frame(0.05f);
            // The swipe starts with a zero delta; moving the pointer from (100, 100) to (130, 110)
            // then yields (30, 10).
            Assert.Equal(new[] { "start " + Vector2.zero, "swiping " + new Vector2(30, 10) }, events);
        }

        [Fact]
        public void AStoppingCameraSlowsDownFromItsSpeedToRest()
        {
            var camera = new GameObject("Camera").AddComponent<FollowingCamera>();
            camera.Settings.StartVelocity = new Vector3(0, 0, 10);
            camera.Settings.Acceleration = new Vector3(0, 0, 5);
            camera.Reset();
            camera.Accelerate();
            camera.Stop(1f, Ease.Linear);
            Run(2, 0.02f);
            // Only the z position after two seconds is checked, with a tolerance of one unit.
            Assert.InRange(camera.transform.position.z, 7f, 8f);
        }

        [Theory]
        [InlineData(1 / 30f)]
        [InlineData(1 / 60f)]
        public void ARotationTurnsItsSpeedInDegreesPerSecondAtAnyFrameRate(float step)
        {
            var rotation = new GameObject("Rotating").AddComponent<RotationBehaviour>();
            rotation.Speed = 30;
            Run(1, step);
            // At 30 degrees per second, one second turns about 30 degrees, whether it takes 30
            // steps or 60.
            Assert.InRange(rotation.transform.eulerAngles.y, 29f, 31f);
        }

        [Fact]
        public void AFastSideToSideMoverTurnsAtItsLimitsEvenWhenAStepPassesThem()
        {
            var mover = new GameObject("Mover").AddComponent<MoveSideToSide>();
            mover.Velocity = 7;
            mover.Distance = 3;
            for (var frame = 0; frame < 100; frame++)
            {
                Host.Frame(0.1f);
                // Each step moves 7 × 0.1 = 0.7, so with a distance of 3 an overshoot by less than
                // one step still stays inside ±4. The check runs on every one of the 100 frames.
                Assert.InRange(mover.transform.position.x, -4f, 4f);
            }
        }
    }
}
