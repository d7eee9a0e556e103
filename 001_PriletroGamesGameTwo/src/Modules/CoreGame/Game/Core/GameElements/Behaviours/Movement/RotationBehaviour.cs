/*
 * Rotates the object around Bounds.center + Origin about Axis at Speed degrees per second. The
 * base Update is replaced entirely, so the interpolator is not used here. With LimitAngle the
 * rotation swings back and forth between 0 and Angle; without it the object keeps turning.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement
{
    public class RotationBehaviour : AbstractMovementBehaviour
    {
        /// <summary>
        /// Sign of the current rotation step; it flips at each angle limit.
        /// </summary>
        private float direction = 1f;

        public Vector3 Origin;
        public bool LimitAngle;
        public Vector3 Axis = Vector3.up;
        public float Angle = 180f;

        /// <summary>
        /// Angle turned so far; it is tracked only while LimitAngle is set.
        /// </summary>
        private float CurrentAngle { get; set; }

        private Vector3 StartPosition
        {
            get { return Bounds.center;}
        }

        private Vector3 EndDirection { get;  set; }

        private Vector3 RotationPoint
        {
            get { return StartPosition + Origin; }
        }

        /// <summary>
        /// StartValue is a fraction of Angle. Any value above 1 folds back and reverses direction,
        /// whatever its whole part: 1.25 becomes 0.75 moving backward. The object is then turned to
        /// that starting angle.
        /// </summary>
        public override void Initialize(float startOffset)
        {
           Initialize();
            this.StartValue += startOffset * GetSpeed();
            if (this.StartValue > 1)
            {
                this.StartValue = 1 - this.StartValue % 1;
                this.direction = -1f;
            }
            float offsetAngle = StartValue * Angle;
            CurrentAngle = offsetAngle;
            this.transform.RotateAround(RotationPoint, Axis, offsetAngle);
        }

        protected override void Update()
        {
            // Degrees to turn this frame, with the sign of the current direction.
            float speed = Speed*DeltaTime*direction;
            if (LimitAngle)
            {
                CurrentAngle += speed;
                if (CurrentAngle >= Angle)
                {
                    direction *= -1f;
                    float overhead = CurrentAngle - Angle;
                    speed -= overhead;
                    CurrentAngle = Angle;
                }
                else if(CurrentAngle <= 0f)
                {
                    direction *= -1f;
                    // Example: at a current angle of 1 with a step of -3, the angle reaches -2,
                    // and -3 - (-2) = -1 turns exactly back to 0.
                    speed -= CurrentAngle;
                    CurrentAngle = 0f;
                }
            }
            transform.RotateAround(RotationPoint, Axis, speed);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(StartPosition, 0.1f);
            Gizmos.DrawLine(StartPosition, RotationPoint);

            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(RotationPoint, 0.1f);

            // There is no end marker to draw for a full circle or for unlimited rotation.
            if (Angle == 360 || !LimitAngle)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(RotationPoint, RotationPoint + EndDirection);
            Gizmos.DrawSphere(RotationPoint + EndDirection, 0.1f);
        }

        protected override void InternalUpdate()
        {

        }

        protected override void InternalInitialize()
        {
            var rotation = Quaternion.AngleAxis(Angle, Axis);
            // The vector from the pivot to the bounds centre, which equals -Origin, rotated by
            // Angle; it is used only for the gizmo.
            EndDirection = StartPosition - RotationPoint;
            EndDirection = rotation*EndDirection;
            // Example: a Speed of 200 with an Angle of 90 is reset to 1.
            if (Speed > Mathf.Abs(Angle))
            {
                Debug.LogError("Speed cannot be bigger than Angle: falling back to default speed 1");
                Speed = 1f;
            }
            if (Angle < 0f)
            {
                // Negating both the angle and the axis describes the same rotation while keeping
                // Angle positive for the limit checks.
                Angle *= -1f;
                Axis *= -1f;
            }
        }
    }
}
