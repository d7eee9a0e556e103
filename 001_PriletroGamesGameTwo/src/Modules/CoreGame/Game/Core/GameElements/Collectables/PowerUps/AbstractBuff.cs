/*
 * Base for buff pick-ups. Each access to Buff asks the factory for this Type's buff, and
 * collection sends BuffCollected with it. Subclasses only supply Type.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.PowerUps {
	public abstract class AbstractBuff : BaseCollectable {
		protected Buff Buff {
			get { return GameElementFactory.Instance.GetBuff( Type ); }
		}

		protected override void Collected() {
			Notify( new DelegateNotification( note: NoteTypes.BuffCollected, sender: this, data: Buff ) );
		}
	}
}
