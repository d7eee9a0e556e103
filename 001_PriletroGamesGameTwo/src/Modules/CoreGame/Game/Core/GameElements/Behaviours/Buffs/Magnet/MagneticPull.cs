/*
 * Pulls a collectable toward a moving target. Activate records the start position and scale, the
 * target, an end scale and a 0-to-1 tween. Each LateUpdate then blends the position toward the
 * target's current position and the scale toward the end scale. Collect is called once the tween
 * has elapsed.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Buffs.Magnet
{
    public class MagneticPull : MonoBehaviour
    {
        Transform targetTransform;
        private TweenFloat tweenValue;
        private Vector3 startPosition;
        private Vector3 startScale;
        private Vector3 endScale;
        private BaseCollectable collectable;

        public void Activate(Transform t, BuffBehaviours.Magnet.MagnetPullProperties properties)
        {
            startPosition = transform.position;
            startScale = transform.localScale;
            targetTransform = t;
            // Example: with a local scale of (2, 2, 2) and a ScaleFactor of 0.5, the end scale is
            // (1, 1, 1).
            endScale = new Vector3(transform.localScale.x*properties.ScaleFactor, transform.localScale.y*properties.ScaleFactor,
                transform.localScale.z*properties.ScaleFactor);
            tweenValue = new TweenFloat(0,1, properties.Duration, properties.EaseType);
            // Activate must run before the first LateUpdate, because LateUpdate reads the tween
            // and the target; MagnetBall calls it right after AddComponent.
            collectable = gameObject.GetComponent<BaseCollectable>();
        }

        void LateUpdate()
        {
            var interpolation = tweenValue.EaseFloat();
            // The target position is read every frame, so the object keeps up with the moving ball
            // rather than flying to where the ball was.
            transform.position = (1f - interpolation)*startPosition + interpolation*targetTransform.position;
            transform.localScale = (1f - interpolation)*startScale + interpolation*endScale;
            if (tweenValue.HasElapsed)
            {
                collectable.Collect();
            }
        }
    }
}
