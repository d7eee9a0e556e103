/*
 * Serializable ball tuning values with no logic. Defaults give a start velocity of (7, 0, 30), an
 * X range from −4.5 to 4.5 that is 9 units wide, and a swipe force of 1.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    [System.Serializable]
    public class BallSettings
    {
        public bool AllowVelocityControl;
        public float AirControlFactor;
        public float JumpForce;
        public bool ConstantForwardVelocity;
        public Vector3 StartVelocity = new Vector3(7, 0, 30);
        public float MinimumWorldPositionX = -4.5f;
        public float MaximumWorldPositionX = 4.5f;
        public float SwipeForce = 1f;
    }
}
