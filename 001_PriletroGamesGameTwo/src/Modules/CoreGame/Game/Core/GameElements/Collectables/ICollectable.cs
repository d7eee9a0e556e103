/*
 * Contract: report a GameElementTypes kind and provide a Collect method.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables {
	public interface ICollectable {
		GameElementTypes Type { get; }

		void Collect();
	}
}
