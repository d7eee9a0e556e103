/*
 * Produces a factor that ping-pongs between 0 and 1. Each GetFactor call moves it by deltaTime ×
 * speed in the current direction, clamps it at either end and reverses direction there.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement
{
    public class Interpolator
    {
        private float value;
        public float direction = 1f;

        public Interpolator(float startValue, float direction = 1f)
        {
            if (startValue < 0f || startValue > 1f)
            {
                // An out-of-range start only logs; value stays 0 and direction stays 1.
                Debug.LogError("Invalid StartValue " + startValue + " (must be between 0 and 1)");
                return;
            }
            value = startValue;
            this.direction = direction;
        }

        public float GetFactor(float deltaTime, float speed)
        {
            value += deltaTime * speed * direction;

            // Overshoot is clamped rather than reflected. Example: 0.9 plus a step of 0.2 gives
            // 1.1, which becomes 1, and the direction becomes -1.
            if (value > 1f)
            {
                value = 1f;
                direction = -1f;
            }
            else if (value < 0f)
            {
                value = 0f;
                direction = 1f;
            }
            return value;
        }
    }
}
