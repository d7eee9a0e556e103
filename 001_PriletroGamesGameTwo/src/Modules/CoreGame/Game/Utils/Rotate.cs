/*
 * Spins its object each frame by Vel degrees about x, y and z; the step is per frame and is not
 * scaled by frame time.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils
{
    public class Rotate : MonoBehaviour
    {
        public Vector3 Vel;

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            this.transform.Rotate(Vel.x, Vel.y, Vel.z);
        }
    }
}
