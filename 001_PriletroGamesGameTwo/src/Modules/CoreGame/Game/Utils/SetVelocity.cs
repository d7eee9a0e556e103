/*
 * Moves its object in world space by v units per second, scaled by frame time so the speed holds
 * at any frame rate.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils
{
    public class SetVelocity : MonoBehaviour
    {
        public Vector3 v;
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            this.transform.position += v * Time.deltaTime;
        }
    }
}
