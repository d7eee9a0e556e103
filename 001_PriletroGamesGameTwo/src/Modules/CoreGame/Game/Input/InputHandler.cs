using UnityEngine;
using UnityEngine.EventSystems;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.InputEventArgs;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input
{
	/// <summary>
    /// Input controller.
    /// </summary>
    public class InputHandler : MonoBehaviour, IInput
    {
        public event MouseInputChanged SwipeStart;
		public event MouseInputChanged Swiping;
        public event MouseInputChanged SwipeEnd;
        public event MouseInputChanged Tap;

	    public float TAP_THRESHOLD = 6f;

        private static InputHandler instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static InputHandler Instance
        {
            get { return instance;}
            private set {instance = value;}
        }
		
		Vector2 MousePosition { get { return UnityEngine.Input.mousePosition; }}
		Vector2 MouseDelta { get { return MousePosition - lastMousePosition; }}
		Vector2 lastMousePosition;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }     

        void Update()
        {
            if (Instance == null)
            {
                return;
            }
          	
			HandleMouseInput ();
			lastMousePosition = MousePosition;
        }

		void HandleMouseInput ()
		{
			// Presses on UI elements are not treated as swipes
			bool pointerOverUI = EventSystem.current.IsPointerOverGameObject();

			// Check for button down, i.e. the finger touches the screen
			if (UnityEngine.Input.GetMouseButtonDown(0) && !pointerOverUI)
			{
				HandleMousePressed();
			}
			// Check for Button hold, i.e. swiping on the mobile device
			else if(UnityEngine.Input.GetMouseButton(0) && !pointerOverUI)
			{
				HandleMouseDown();
			}

			// Check for releasing the button, i.e. raising the finger from the screen
			else if (UnityEngine.Input.GetMouseButtonUp(0) && !pointerOverUI)
			{
				HandleMouseReleased();
			}
		}

		void HandleMouseReleased ()
		{
			if (SwipeEnd != null) {
                SwipeEnd(MousePosition, MouseDelta);
            }	
		}

		void HandleMouseDown ()
		{
			if (Swiping != null) {
				Swiping(MousePosition, MouseDelta);
			}			
		}

		void HandleMousePressed ()
		{
			lastMousePosition = MousePosition;
			if (SwipeStart != null) {
				SwipeStart(MousePosition, MouseDelta);
			}

		}
    }
}
