/*
 * Trigger arguments carrying the ball's start position and the camera's start offset for
 * respawning.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class RespawningStateArgs : GameTriggerArgs {
		public Vector3 BallStartPosition;
		public Vector3 CameraStartOffset;
	}
}
