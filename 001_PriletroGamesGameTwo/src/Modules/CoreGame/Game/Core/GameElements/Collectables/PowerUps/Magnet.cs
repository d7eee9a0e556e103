/*
 * Buff pick-up whose element type is Magnet.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.PowerUps {
	public class Magnet : AbstractBuff {
		public override GameElementTypes Type {
			get { return GameElementTypes.Magnet; }
		}
	}
}
