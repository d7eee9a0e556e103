/*
 * Builds a 0-to-1 ping-pong factor for movement subclasses. The Interpolator is created lazily on
 * the first Update, so StartValue can still be changed after Awake. Each frame the factor advances
 * by DeltaTime times GetSpeed(), and then InternalUpdate applies it.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours
{
    public abstract class AbstractInterpolationBehaviour : TimedBehaviour
    {
        public float StartValue;

        float interpolationFactor;
        private Interpolator interpolator = null;

        public float Direction { get; set; }

        protected float InterpolationFactor
        {
            get { return interpolationFactor; }
        }

        protected virtual void Update()
        {
            if (interpolator == null)
            {
                float direction = 1f;
                // Values above 1 are folded into 0..1. Example: 2.3 has an even whole part, giving
                // 0.3 forward; 1.3 has an odd whole part, giving 1 - 0.3 = 0.7 moving backward.
                if (StartValue > 1)
                {
                    StartValue = Normalize(StartValue, out direction);
                }

                interpolator = new Interpolator(StartValue, direction);
            }
            interpolationFactor = interpolator.GetFactor(DeltaTime, GetSpeed());
            InternalUpdate();
        }

        private float Normalize(float offset, out float direction)
        {
            var value = offset % 1;
            if (IsForwardMovement(offset))
            {
                direction = 1f;
                return value;
            }
            direction = -1f;
            return 1 - value;
        }

        private bool IsForwardMovement(float offset)
        {
            // The whole part is truncated; an even number of completed sweeps means the motion is
            // heading forward again.
            return (int) offset%2 == 0;
        }
        
        protected abstract void InternalUpdate();

        protected abstract float GetSpeed();
    }
}
