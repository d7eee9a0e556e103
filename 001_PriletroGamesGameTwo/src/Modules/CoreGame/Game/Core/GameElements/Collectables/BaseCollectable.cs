/*
 * Base for pick-ups: a player entering calls Collect. Collect destroys the object, sends
 * ElementCollected with Type, and then runs the subclass's Collected hook. Destroy takes effect at
 * the end of the frame, so both later steps still run.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables {
	public abstract class BaseCollectable : BaseLevelObject, ICollectable {
		public abstract GameElementTypes Type { get; }

		protected override void OnPlayerEnter() {
			Collect();
		}

		protected override void OnPlayerExit() { }

		public void Collect() {
			Destroy( gameObject );
			Notify( new DelegateNotification( note: NoteTypes.ElementCollected, data: Type ) );
			Collected();
		}

		//template method must be implemented by inherited classes
		protected abstract void Collected();
	}
}
