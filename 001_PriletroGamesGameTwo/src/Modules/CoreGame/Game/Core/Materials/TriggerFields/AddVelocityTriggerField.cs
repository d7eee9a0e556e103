/*
 * Trigger volume that adds AddVelocity to the ball's rigidbody velocity once per entry. The
 * default pushes +1 on Z, so (7, 0, 30) becomes (7, 0, 31).
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Materials.TriggerFields
{
    class AddVelocityTriggerField : TriggerField
    {
        public Vector3 AddVelocity = new Vector3(0, 0, 1);

        public override void OnBallCollision (Ball ball)
        {
            ball.RigidbodyVelocity += this.AddVelocity;
        }
    }
}
