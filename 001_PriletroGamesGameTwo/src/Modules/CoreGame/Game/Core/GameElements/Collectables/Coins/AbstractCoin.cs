/*
 * Coin pick-up that spins about Y at RotationVelocity degrees per second, starting at StartOffset
 * degrees. On collection it looks up its CoinType's data and sends CoinCollected with the value
 * truncated to int. For example, 2.7 is sent as 2.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.Coins {
	public abstract class AbstractCoin : BaseCollectable {
		public float RotationVelocity = 1f;
		public float StartOffset;

		protected abstract GameElementTypes CoinType { get; }

		public override GameElementTypes Type {
			get { return CoinType; }
		}

		void Start() {
			transform.Rotate( 0, StartOffset, 0 );
		}

		void Update() {
			transform.Rotate( 0, RotationVelocity * Time.deltaTime, 0 );
		}

		protected override void Collected() {
			// GetElementData logs an error and returns null when the type has no entry.
			var data = GameElementFactory.Instance.GetElementData( CoinType );
			Notify( new DelegateNotification( note: NoteTypes.CoinCollected, sender: this, data: (int) (float) data.Value ) );
		}
	}
}
