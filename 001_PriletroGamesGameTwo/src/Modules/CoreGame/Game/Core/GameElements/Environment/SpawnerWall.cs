using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment
{
    /// <summary>
    /// Spawn a new Track
    /// </summary>
    public class SpawnerWall : MonoBehaviour
    {

        /// <summary>
        /// Track where this wall is located
        /// </summary>
        public Track CurrentTrack;


        void OnTriggerEnter(Collider coll) {
            if ( coll.tag == "Player" ) {
                SpawnNewTrack();
            }
        }

        private void SpawnNewTrack() {
            GameEventSystem.OnSpawnNewEnvironment( this , new PositionArgs( CurrentTrack.NextSpawnPostion ) );
            Destroy( gameObject );
        }
    }
}
