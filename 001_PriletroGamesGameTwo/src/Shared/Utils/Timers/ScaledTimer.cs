using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    /// <summary>
    /// Timer that is affected by Unitys timescale setting.
    /// </summary>
    public class ScaledTimer : AbstractTimer
    {
        public ScaledTimer( IClock clock)
            : base(clock)
        {
        }

        /// <summary>
        /// Time is retrieved from Unity (UnityEngine.Time.time).
        /// </summary>
        public override float InternalTime
        {
            get
            {
                return Time.time;
            }
        }

        /// <summary>
        /// Retrieved from Unity (UnityEngine.Time.timeScale)
        /// </summary>
        protected override float InternalTimeScale
        {
            get
            {
                return Time.timeScale;
            }
        }

        /// <summary>
        /// Retrieved from Unity (UnityEngine.Time.deltaTime)
        /// </summary>
        protected override float InternalDeltaTime
        {
            get
            {
                return Time.deltaTime;
            }
        }
    }
}
