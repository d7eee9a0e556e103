/*
 * Obstacle surface. On player entry it first runs the TrackSurface behaviour, which sends the
 * special-surface note for non-Default types, and then sends DeadlyObstacleHit.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Surfaces;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Obstacles {
	public class DeadlyObstacle : TrackSurface {
		protected override void OnPlayerEnter() {
			base.OnPlayerEnter();
			Notify( new DelegateNotification( note: NoteTypes.DeadlyObstacleHit, sender: this ) );
		}
	}
}
