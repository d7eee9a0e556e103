/*
 * Surface that reports special ground to listeners. Awake takes a one-time snapshot of SurfaceType
 * and the collider's physic material into SurfaceData. Enter and exit notes are sent only when
 * SurfaceType is not Default, and both carry that same snapshot object.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Surfaces {
	[RequireComponent( typeof (Collider ) )]
	public class TrackSurface : BaseLevelObject {
		public SurfaceType SurfaceType;

		private TrackSurfaceData SurfaceData { get; set; }

		protected override void Awake() {
			base.Awake();
			// The RequireComponent attribute keeps a Collider on this object, so this lookup has
			// something to find.
			var collider = GetComponent<Collider>();
			SurfaceData = new TrackSurfaceData {
				SurfaceType = SurfaceType,
				PhysicsMaterial = collider.material
			};
		}

		protected override void OnPlayerEnter() {
			// This check reads the live field, while the data sent is the Awake snapshot.
			if ( SurfaceType != SurfaceType.Default ) {
				Notify( new DelegateNotification( note: NoteTypes.SpecialSurfaceEnter, sender: this, data: SurfaceData ) );
			}
		}

		protected override void OnPlayerExit() {
			if ( SurfaceType != SurfaceType.Default ) {
				Notify( new DelegateNotification( note: NoteTypes.SpecialSurfaceExit, sender: this, data: SurfaceData ) );
			}
		}
	}
}
