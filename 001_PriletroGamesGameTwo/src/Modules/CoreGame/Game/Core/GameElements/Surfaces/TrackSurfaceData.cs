/*
 * Serializable pair of surface type and physic material, sent with special-surface enter and exit
 * notes.
 */
using System;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Surfaces {
	[Serializable]
	public class TrackSurfaceData {
		public SurfaceType SurfaceType;
		public PhysicMaterial PhysicsMaterial;
	}
}
