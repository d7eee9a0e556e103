/*
 * Environment piece holding a fog colour and a set of optional animals, one of which may be
 * switched on at random.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment
{
    public class Environment : MonoBehaviour {
        public Color FogColor;

        public Animal[] Animals;

        public void EnableRandomAnimal() {
            // The integer Random.Range excludes its upper bound, so temp is 0–3, and a 0 returns
            // early. This gives a 3 in 4 chance of activating an animal.
            var temp = Random.Range( 0 , 4 );
            if ( temp == 0 ) {
                return;
            }
            if ( Animals.Length > 0 ) {
                var index = Random.Range( 0 , Animals.Length );
                Animals[index].gameObject.SetActive( true );
            }
        }
    }
}
