/*
 * Turns touch swipes into ball movement. Touching can cancel upward speed in the air, dragging
 * steers the ball sideways toward the touch and sets its forward speed, and releasing while
 * grounded jumps. The abstract base stores the control pad, the main camera's start position and
 * screen-space x bounds. Initialize must run before any drag, because the steering reads what it
 * stores. BallController maps touches through the pad's screen rectangle and uses JumpState to
 * handle the takeoff moment apart from later airborne frames.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController
{

    public abstract class AbstractBallController
    {
        protected ControlPad ControlPad;

        /// <summary>
        /// Main camera position at Initialize; steering compares the current camera x against it.
        /// </summary>
        protected Vector3 CamaraStartPosition;

        protected float MaxScreenX;

        protected float MinScreenX;

        public JumpState JumpState;

        // touch end
        public virtual void OnSwipeEnd(Ball ball, Vector2 mouse)
        {
        }

        // touch
        public virtual void OnSwiping(Ball ball, Vector2 mouse)
        {
        }

        // touch start
        public virtual void OnSwipeStart(Ball ball, Vector2 mouse)
        {
        }

        public void Initialize(ControlPad controlPad, Ball ball)
        {
            ControlPad = controlPad;
            CamaraStartPosition = Camera.main.transform.position;
            // The ball's world x limits are projected to screen x at the ball's current height and
            // depth, using the camera as it stands during Initialize.
            MinScreenX =
                Camera.main.WorldToScreenPoint(new Vector3(ball.Settings.MinimumWorldPositionX,
                    ball.transform.position.y,
                    ball.transform.position.z)).x;
            MaxScreenX =
                Camera.main.WorldToScreenPoint(new Vector3(ball.Settings.MaximumWorldPositionX,
                    ball.transform.position.y,
                    ball.transform.position.z)).x;
        }

        public void PlayAudio(Ball ball, AudioClip audioClip, float volume)
        {
            ball.PlayAudio(audioClip, volume);
        }

        protected virtual void Jump(Ball ball, float jumpForce)
        {
            // Airborne calls are refused and logged; only grounded calls set TakeOff.
            if (ball.IsGrounded == false)
            {
                Debug.LogError("Ignore Jump");
                return;
            }
            JumpState = JumpState.TakeOff;
            ball.PlayAudio(ball.OnKickAudioClip,0.7f);

            // Only vertical speed is replaced, so sideways and forward motion carry through the
            // jump.
            ball.RigidbodyVelocity = new Vector3(ball.RigidbodyVelocity.x, jumpForce, ball.RigidbodyVelocity.z);
        }
    }

    public class BallController : AbstractBallController
    {
        public float TouchControlScreenSpace = 0.15f;

        public override void OnSwipeStart(Ball ball, Vector2 mouse)
        {
            // Cancels only upward speed: y 3 becomes 0 while y -2 is kept, so the ball starts
            // falling at once.
            if (ball.IsGrounded == false && JumpState == JumpState.Jumping)
            {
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
            if (ball.IsGrounded == false)
            {
                return;
            }

            Jump(ball,ball.Settings.JumpForce);
        }

        private void FollowTouch(Ball ball, Vector3 point)
        {
            // Shifts the ball by how far the camera has moved in x since Initialize, then projects
            // it to the screen.
            var camDiff = Camera.main.transform.position.x - CamaraStartPosition.x;

            // screen position of the ball in current camera position
            var ballPos = ball.transform.position;
            ballPos.x += camDiff;
            var ballScreen = Camera.main.WorldToScreenPoint(ballPos);

            // map touch input to correct screen space
            Vector3 reference = point;
            // Clamps the touch into the pad rectangle, normalizes it and stretches it to full
            // screen width. For a pad spanning x 100 to 500, a touch at 300 gives 0.5, which is
            // 540 on a 1080-wide screen. The rectangle must have nonzero width.
            reference.x = Mathf.Clamp(point.x, ControlPad.ScreenRect.min.x, ControlPad.ScreenRect.max.x);
            reference.x = (reference.x - ControlPad.ScreenRect.min.x) / (ControlPad.ScreenRect.max.x - ControlPad.ScreenRect.min.x);
            reference.x *= (Screen.width);
            point = reference;

            // calculate direction
            var diffX = point.x - ballScreen.x;

            // A mapped touch 270 px right of the ball on a 1080 px screen gives 0.5 here, before
            // SwipeForce scales it.
            diffX /= Screen.width/2.0f;

            Debug.LogError(diffX +" vs "+ ball.Settings.SwipeForce);
            diffX *= ball.Settings.SwipeForce;

            var controlScreenSpace = TouchControlScreenSpace;

            var forcedForward = ball.Settings.AllowVelocityControl == false ? ball.Velocity.z
                : MathUtils.CalculateForceBasedOnResolution(point.y, controlScreenSpace, ball.Velocity.z);
            var forcedX = ball.Velocity.x;

            // In later airborne frames the rigidbody's forward speed is kept and the sideways base
            // is damped by AirControlFactor. At takeoff, diffX becomes 1 so the ball keeps its
            // current x and z velocity.
            if (ball.IsGrounded == false && JumpState != JumpState.TakeOff)
            {
                forcedForward = ball.RigidbodyVelocity.z;
                // air control
                forcedX = forcedX*ball.Settings.AirControlFactor;
            }
            else if (ball.IsGrounded == false && JumpState == JumpState.TakeOff)
            {
                forcedForward = ball.RigidbodyVelocity.z;
                forcedX = ball.RigidbodyVelocity.x;
                diffX = 1;
            }

            // Vertical speed is always kept; x is the steering ratio times the base sideways
            // speed.
            ball.RigidbodyVelocity = new Vector3(diffX*forcedX, ball.RigidbodyVelocity.y,
                forcedForward);
        }
    }
}
