/*
 * Six element kinds, used as ICollectable.Type; BasicCoin is value 0.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements {
	public enum GameElementTypes {
		BasicCoin,
		SuperCoin,
		CountryCollectionCoin,
		ExtraLife,
		Magnet,
		ScoreMultiplier
	}
}
