/*
 * Serializable timing values for a nation element animation: blend delay, blend duration and clip
 * speed.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.Highscore.Data
{
	[Serializable]
	public class NationElementAnimationSettings
	{
		public float BlendDelay;

		public float BlendDuration;

		public float ClipSpeed;
	}
}
