/*
 * Base controller that cancels upward speed only on every second airborne touch. It counts those
 * touches in its own field and clears the count when a grounded release jumps.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController
{
    public class TwoTapDownForceBallController : BaseBallController
    {
        private const int touchesForDownForce = 2;

        private int touchesWhileJump = 0;

        public override void OnSwipeStart(Ball ball, Vector2 mouse)
        {
            if (IsBallGrounded(ball) == false)
            {
                touchesWhileJump++;
                // The first airborne touch only counts. The second clamps y as the base does and
                // restarts the count, so four touches clamp twice.
                if (touchesWhileJump >= touchesForDownForce)
                {
                    var forcedY = ball.RigidbodyVelocity.y > 0 ? 0 : ball.RigidbodyVelocity.y;
                    ball.RigidbodyVelocity = new Vector3(ball.RigidbodyVelocity.x,
                        forcedY,
                        ball.RigidbodyVelocity.z);

                    touchesWhileJump = 0;
                }
            }
        }


        public override void OnSwipeEnd(Ball ball, Vector2 mouse)
        {
            if (IsBallGrounded(ball) == false)
            {
                return;
            }
            // Cleared before jumping so each jump starts a fresh count.
            touchesWhileJump = 0;
            Jump(ball, ball.Settings.JumpForce);
        }
    }
}
