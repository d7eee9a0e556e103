/*
 * Base for effects that a manager starts with a notification. The public StartFx stores the game
 * camera, the effect camera and the ball, then hands the notification to the subclass. The stored
 * cameras must be set before the positioning helpers run, because both helpers parent the object
 * to the effect camera and place it through that camera.
 */
using UnityEngine;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public abstract class VisualFx : MonoBehaviour
    {
        public ParticleSystem MainParticleSystem;
        protected Camera gameCamera;
        protected Camera fxCamera;
        protected Transform ballTransform;

        protected abstract void StartFx(INotification note);

        public void StartFx(INotification note, Camera gameCamera, Camera fxCamera, Transform ballTransform)
        {
            this.gameCamera = gameCamera;
            this.fxCamera = fxCamera;
            this.ballTransform = ballTransform;

            StartFx(note);
        }

        protected void SetToBallPosition()
        {
            gameObject.transform.SetParent(fxCamera.transform);

            // Keeps the ball's on-screen spot across cameras. The viewport z is the ball's depth
            // from the game camera and is reused as the depth in front of the effect camera, so a
            // ball 10 units away appears 10 units in front of the effect camera.
            var pos = gameCamera.WorldToViewportPoint(ballTransform.position);
            pos = fxCamera.ViewportToWorldPoint(pos);

            gameObject.transform.position = pos;
        }

        protected void SetToScreenPosition(Vector2 screenPosition)
        {
            gameObject.transform.SetParent(fxCamera.transform);

            // Viewport (0, 0) is bottom-left and (1, 1) top-right, and the object is placed at
            // near-plane depth.
            var pos = fxCamera.ViewportToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, fxCamera.nearClipPlane));
            gameObject.transform.position = pos;
        }
    }
}
