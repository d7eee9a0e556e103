/*
 * Base for surfaces that react to the ball: Unity's collision callback passes only collisions with
 * colliders tagged "Player" on to the subclass's OnBallCollision.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Materials
{
    public abstract class AbstractMaterial : MonoBehaviour
    {
        private void OnCollisionEnter(Collision coll)
        {
            if (coll.collider.tag == "Player")
            {
                OnBallCollision(coll);
            }
        }

        public abstract void OnBallCollision(Collision coll);
    }
}
