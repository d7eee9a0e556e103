/*
 * Serializable camera tuning; RunningState adds ZFrustumOffset to the camera's Z to get the
 * smallest Z at which the ball counts as visible.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    [System.Serializable]
    public class CameraSettings
    {
        public Vector3 StartVelocity;
        public Vector3 Acceleration;
        public float ZFrustumOffset;
    }
}
