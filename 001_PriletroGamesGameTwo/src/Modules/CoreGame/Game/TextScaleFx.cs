/*
 * Base for pop-up texts. A subclass fills in the text, the object is placed at the ball or at a
 * viewport point, and it scales from zero up to full size and back down before destroying itself.
 */
using System.Collections;
using UnityEngine;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public abstract class TextScaleFx : VisualFx
    {
        public TextMesh Text;
        public Vector2 ScreenPosition;
        public bool UseBallPosition;

        protected abstract void SetText();
        public float ScaleInSpeed = 1.6f;
        public float ScaleOutSpeed = 2f;
        protected override void StartFx(INotification note)
        {
            // The text is set before positioning and scaling, so it is already correct on the
            // first visible frame.
            SetText();

            if (UseBallPosition)
            {
                SetToBallPosition();
            }
            else
            {
                SetToScreenPosition(ScreenPosition);
            }

            StartCoroutine(StartScaleFx(gameObject));
        }

        private IEnumerator StartScaleFx(GameObject fxObject)
        {
            transform.localScale = new Vector3();

            float time = 0;

            while (time <= 1)
            {
                yield return new WaitForEndOfFrame();
                Vector3 newSize = Vector3.Lerp(new Vector3(), new Vector3(1, 1, 1), time);
                fxObject.transform.localScale = newSize;
                // Scaling in takes 1 / ScaleInSpeed unscaled seconds. With the defaults, scaling
                // in takes 0.625 seconds and scaling out 0.5, and both run even while the game is
                // paused.
                time += ScaleInSpeed * Time.unscaledDeltaTime;
            }

            time = 0;

            while (time <= 1)
            {
                yield return new WaitForEndOfFrame();
                Vector3 newSize = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(0, 0, 0), time);
                fxObject.transform.localScale = newSize;
                time += ScaleOutSpeed * Time.unscaledDeltaTime;
            }

            Destroy(fxObject.gameObject);
        }
    }
}
