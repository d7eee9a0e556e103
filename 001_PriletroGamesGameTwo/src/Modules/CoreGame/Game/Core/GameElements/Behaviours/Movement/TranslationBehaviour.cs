/*
 * Moves the object back and forth between its position at initialization and that position plus
 * TranslationVector, blending the two by the inherited interpolation factor.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement
{
    public class TranslationBehaviour : AbstractMovementBehaviour
    {
        public Vector3 TranslationVector;

        private Vector3 StartPosition { get; set; }

        private Vector3 EndPosition { get; set; }

        private Vector3 Position
        {
            // Linear blend: a factor of 0 is the start and 1 is the end.
            get { return (1f - InterpolationFactor) * StartPosition + InterpolationFactor * EndPosition; }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(Bounds.center, 0.1f);
            Gizmos.DrawLine(Bounds.center, Bounds.center + TranslationVector);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(Bounds.center + TranslationVector, 0.1f);
        }

        protected override float GetSpeed()
        {
            // The factor rate is Speed × 5 / distance, so the object moves at Speed × 5 units per
            // second regardless of path length. Example: Speed 1 over 10 units gives 0.5 per
            // second, a 2-second sweep. A zero-length path returns 0 and stays put.
            var distance = (EndPosition - StartPosition).magnitude;
            float factor = 0f;
            if (!distance.Equals(0f))
                factor = 5f / distance;
            return Speed * factor;
        }

        protected override void InternalUpdate()
        {
            transform.position = Position;
        }

        protected override void InternalInitialize()
        {
            // The path starts at the transform position, while the gizmos use Bounds.center; the
            // two differ when the renderer's bounds centre is not at the pivot.
            StartPosition = transform.position;
            EndPosition = StartPosition + TranslationVector;
        }
    }
}
