/*
 * Swipe controller whose grounded checks all go through the overridable IsBallGrounded. Every
 * touch start in the air cancels upward speed, dragging steers through the control pad's own point
 * conversion, and release on the ground jumps. It never reads or sets JumpState, so takeoff frames
 * get no special handling.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController
{
    public class BaseBallController : AbstractBallController
    {
        public float TouchControlScreenSpace = 0.15f;

        private int touchesWhileJump = 0;

        /// <summary>
        /// OnSwipeStart, OnSwipeEnd, Jump and FollowTouch all ask this, so an override changes
        /// grounding for each of them.
        /// </summary>
        protected virtual bool IsBallGrounded(Ball ball)
        {
            return ball.IsGrounded;
        }

        public override void OnSwipeStart(Ball ball, Vector2 mouse)
        {
            if (IsBallGrounded(ball) == false)
            {
                touchesWhileJump++;
                // Upward speed becomes 0 and downward speed is kept.
                var forcedY = ball.RigidbodyVelocity.y > 0 ? 0 : ball.RigidbodyVelocity.y;
                ball.RigidbodyVelocity = new Vector3(ball.RigidbodyVelocity.x,
                    forcedY,
                    ball.RigidbodyVelocity.z);
            }
        }

        public override void OnSwiping(Ball ball, Vector2 mouse)
        {
            FollowTouch(ball, mouse);
        }

        public override void OnSwipeEnd(Ball ball, Vector2 mouse)
        {
            if (IsBallGrounded(ball) == false)
            {
                return;
            }

            Jump(ball, ball.Settings.JumpForce);
        }

        /// <summary>
        /// Same checks and velocity change as the base jump, but JumpState is left untouched.
        /// </summary>
        protected override void Jump(Ball ball, float jumpForce)
        {
            if (IsBallGrounded(ball) == false)
            {
                Debug.LogError("Ignore Jump");
                return;
            }

            ball.PlayAudio(ball.OnKickAudioClip,0.7f);
            ball.RigidbodyVelocity = new Vector3(ball.RigidbodyVelocity.x, jumpForce, ball.RigidbodyVelocity.z);
        }

        private void FollowTouch(Ball ball, Vector3 point)
        {
            var camDiff = Camera.main.transform.position.x - CamaraStartPosition.x;

            // screen position of the ball in current camera position
            var ballPos = ball.transform.position;
            ballPos.x += camDiff;
            var ballScreen = Camera.main.WorldToScreenPoint(ballPos);

            // map touch input to correct display space
            point = ControlPad.ConvertScreenToControlPadPoint(point);

            // calculate direction
            var diffX = point.x - ballScreen.x;

            // A touch half a screen width right of the ball gives 1 here, before SwipeForce scales
            // it.
            diffX /= Screen.width/2.0f;

            diffX *= ball.Settings.SwipeForce;

            var controlScreenSpace = TouchControlScreenSpace;

            var forcedForward = ball.Settings.AllowVelocityControl == false ? ball.Velocity.z
                : MathUtils.CalculateForceBasedOnResolution(point.y, controlScreenSpace, ball.Velocity.z);
            var forcedX = ball.Velocity.x;
            var forcedY = ball.RigidbodyVelocity.y;

            // In the air, forward speed is left as the rigidbody has it and the sideways base is
            // scaled by AirControlFactor. The steering ratio still applies, even right after
            // takeoff.
            if (IsBallGrounded(ball) == false)
            {
                forcedForward = ball.RigidbodyVelocity.z;
                // air control
                forcedX = forcedX*ball.Settings.AirControlFactor;
            }
            forcedX *= diffX;
            ball.RigidbodyVelocity = new Vector3(forcedX, forcedY,
                forcedForward);
        }
    }
}
