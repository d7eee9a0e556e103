/*
 * Basic coin: an AbstractCoin whose element type is BasicCoin.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.Coins {
	public class Coin : AbstractCoin {
		protected override GameElementTypes CoinType {
			get { return GameElementTypes.BasicCoin; }
		}
	}
}
