/*
 * Country collection coin. Its Collected runs the base step first, so CoinCollected is sent. It
 * then sends CountryCollectionCoinCollected with the raw SafeFloat value, which is not truncated.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.Coins {
	public class CountryCollectionCoin : AbstractCoin {
		protected override void Collected() {
			base.Collected();
			Notify( new DelegateNotification( note: NoteTypes.CountryCollectionCoinCollected, sender: this, data: GameElementFactory.Instance.GetElementData( Type ).Value ) );
		}

		protected override GameElementTypes CoinType {
			get { return GameElementTypes.CountryCollectionCoin; }
		}
	}
}
