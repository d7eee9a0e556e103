/*
 * Moves its object back and forth along world x at Velocity units per second and turns around
 * within 0.1 of the current limit or past it. Example: with start 0, Distance 3 and Velocity 2 it heads to 3,
 * then to -3, and so on.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils
{
    public class MoveSideToSide : MonoBehaviour
    {
        public float Velocity;
        public float Distance;

        private float startPos;
        private float endPos;

        // Use this for initialization
        private void Start()
        {
            this.startPos = this.transform.position.x;
            this.endPos = Mathf.Sign(this.Velocity) * this.Distance + this.startPos;
        }

        // Update is called once per frame
        private void Update()
        {
            this.Move(this.Velocity * Time.deltaTime);

            if (Mathf.Sign(this.Velocity) * (this.endPos - this.transform.position.x) < .1f)
            {
                this.Velocity *= -1;
                this.Move(.2f);
                this.endPos = Mathf.Sign(this.Velocity) * this.Distance + this.startPos;
            }
        }

        private void Move(float x)
        {
            this.transform.position += new Vector3(x, 0);
        }
    }
}
