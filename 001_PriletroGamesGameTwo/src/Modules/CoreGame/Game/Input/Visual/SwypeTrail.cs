/*
 * Base for swipe trail visuals: it keeps a GUI camera and, through the private overload, hooks an
 * input's swipe events. Start and move positions are converted to world points with that camera,
 * then passed to the abstract methods that subclasses implement.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.Visual
{
	public abstract class SwypeTrail : MonoBehaviour
	{
		Camera GUICam;

		public void SubscribeToInputEvents(IInput input, Camera guiCam)
		{
			GUICam = guiCam;
			bool useSwypeTrail = false;
			if(useSwypeTrail)
			{
				SubscribeToInputEvents (input);
			}
		}

		void SubscribeToInputEvents (IInput input)
		{
			input.SwipeStart += OnSwipeStart;
			input.Swiping += OnSwiping;
			input.SwipeEnd += OnSwipeEnd;
		}

		void OnSwipeEnd (Vector2 mousePosition, Vector2 mouseDelta)
		{
			EndTrail(mousePosition);
		}

		void OnSwiping (Vector2 mousePosition, Vector2 mouseDelta)
		{
			// The Vector2 becomes a Vector3 with z 0, so the world point lies at zero depth from
			// the camera.
			Vector3 point = GUICam.ScreenToWorldPoint(mousePosition);

			MoveTrail(point);
		}

		void OnSwipeStart (Vector2 mousePosition, Vector2 mouseDelta)
		{
			StartTrail(GUICam.ScreenToWorldPoint(mousePosition));
		}

		/// <summary>
	    /// Starts the trail at the given point
	    /// </summary>
	    public abstract void StartTrail (Vector3 startPoint);

		public abstract void MoveTrail (Vector3 v);

		/// <summary>
		/// Unlike start and move, end receives the unconverted screen position.
		/// </summary>
		public abstract void EndTrail (Vector2 endPoint);


	}
}
