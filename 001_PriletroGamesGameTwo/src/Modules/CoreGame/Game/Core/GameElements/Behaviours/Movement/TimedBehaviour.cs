/*
 * Gives each behaviour its own timer, created in Awake from the factory as either scaled or
 * unscaled time. IgnoreTimeScale is read only there, and subclasses that override Awake must call
 * base before DeltaTime is read.
 */
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement
{
    public class TimedBehaviour : MonoBehaviour
    {
        public bool IgnoreTimeScale;

        private ITimer timer;

        protected virtual void Awake()
        {
            var timerType = IgnoreTimeScale ? TimerType.NormalUnscaledTime : TimerType.NormalTimeScale;
            timer = TimerFactory.Instance.CreateTimer(timerType);
        }

        public float DeltaTime
        {
            get { return timer.DeltaTime; }
        }

        public float TimeScale
        {
            get { return timer.TimeScale; }
        }
    }
}
