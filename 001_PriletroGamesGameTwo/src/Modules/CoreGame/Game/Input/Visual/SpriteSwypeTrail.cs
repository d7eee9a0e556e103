/*
 * Declares an internal class with only an empty constructor.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.Visual
{
	internal class SpriteSwypeTrail
	{
		public SpriteSwypeTrail ()
		{
		}
	}
}
