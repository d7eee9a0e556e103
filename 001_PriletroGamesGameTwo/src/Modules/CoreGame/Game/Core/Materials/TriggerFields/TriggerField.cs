/*
 * Base for trigger volumes: OnTriggerEnter accepts only colliders tagged "Player" that also carry
 * a Ball component and hands that Ball to OnBallCollision. It acts once per entry, not while the
 * ball stays inside.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Materials.TriggerFields
{
    public abstract class TriggerField : MonoBehaviour
    {
        private void OnTriggerEnter(Collider coll)
        {
            if (coll.tag == "Player")
            {
                Ball ball = coll.GetComponent<Ball>();
                if (ball != null)
                {
                    OnBallCollision(ball);
                }
            }
        }

        public abstract void OnBallCollision(Ball ball);
    }
}
