using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    /// <summary>
    /// A timer that isn't affect by any of Unitys timescale settings.
    /// </summary>
    public class RealtimeTimer : AbstractTimer
    {
        public RealtimeTimer(IClock clock) : base(clock)
        {
        }

        /// <summary>
        /// The Time is retreived from Unity UnityEngine.Time.realtimeSinceStartup.
        /// </summary>
        public override float InternalTime
        {
            get
            {
                return Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// RealtimeTimer is not affected by any timescale changes.
        /// So it always the return value is 1.0f
        /// </summary>
        protected override float InternalTimeScale
        {
            get
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// The DeltaTime is retrieved from Unity (UnityEngine.Time.unscaledDeltaTime)
        /// </summary>
        protected override float InternalDeltaTime
        {
            get
            {
                return Time.unscaledDeltaTime;
            }
        }
    }
}
