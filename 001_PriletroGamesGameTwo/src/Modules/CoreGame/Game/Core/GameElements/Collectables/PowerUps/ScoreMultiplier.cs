/*
 * Score-multiplier pick-up that sends ScoreMultiplierCollected with its configured value as an
 * untruncated SafeFloat.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.PowerUps {
	public class ScoreMultiplier : BaseCollectable {
		protected override void Collected() {
			Notify( new DelegateNotification( note: NoteTypes.ScoreMultiplierCollected, sender: this, data: GameElementFactory.Instance.GetElementData( Type ).Value ) );
		}

		public override GameElementTypes Type {
			get { return GameElementTypes.ScoreMultiplier; }
		}
	}
}
