/*
 * Declares the swipe and tap events an input source raises, each carrying a pointer position and a
 * movement delta.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input
{
	public delegate void MouseInputChanged (Vector2 mousePosition, Vector2 mouseDelta);

	public interface IInput
	{
		event MouseInputChanged SwipeStart;
		event MouseInputChanged Swiping;
		event MouseInputChanged SwipeEnd;
	    event MouseInputChanged Tap;
	}
}
