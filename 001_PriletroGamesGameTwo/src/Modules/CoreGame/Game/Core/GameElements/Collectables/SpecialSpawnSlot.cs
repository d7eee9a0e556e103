/*
 * Level element marking a special spawn slot. Deactivate only hides the optional placeholder
 * visual, and the slot itself stays active.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables {
	public class SpecialSpawnSlot : BaseGameElement {
		public GameObject PlaceHolderVisual;

		public void Deactivate() {
			if ( PlaceHolderVisual != null ) {
				PlaceHolderVisual.SetActive( false );
			}
		}
	}
}
