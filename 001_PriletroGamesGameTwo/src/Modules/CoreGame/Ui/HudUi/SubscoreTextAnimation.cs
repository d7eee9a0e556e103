/*
 * Floats a text upward to a target height while fading it out, then destroys its own GameObject.
 * Play builds a position tween and an alpha tween with the same duration and easing. Update reads
 * both each frame and does nothing before Play is called. Destruction comes from the alpha tween's
 * Finished event or from an outside call to Destroy.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.HudUi
{
    using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
    using Priletro.Games.GameTwo.Shared.Utils.Timers;
    using UnityEngine;
    using UnityEngine.UI;

    public class SubscoreTextAnimation : MonoBehaviour
    {
        private bool started;
        private Text text;
        private TweenFloat positionTween;
        private TweenFloat alphaTween;

        public void Play(float duration, float targetY, Ease easeType)
        {
            started = true;

            text = gameObject.GetComponent<Text>();
            positionTween = new TweenFloat(text.rectTransform.position.y, targetY, duration, easeType);
            alphaTween = new TweenFloat(text.color.a, 0f, duration, easeType);

            alphaTween.Finished += OnAnimationFinished;
        }

        public void Destroy()
        {
            // Unsubscribes first, so the alpha tween's Finished event no longer reaches this
            // component once it is being destroyed.
            Reset();
            Destroy(gameObject);
        }

        private void Reset()
        {
            if (alphaTween != null) {
                alphaTween.Finished -= OnAnimationFinished;
            }
        }

        private void OnAnimationFinished()
        {
            Destroy();
        }

        void Update()
        {
            if (!started) {
                return;
            }

            Vector3 position = text.rectTransform.position;
            position.y = positionTween.EaseFloat();

            text.rectTransform.position = position;
            // A zero-duration crossfade applies the tweened alpha at once.
            text.CrossFadeAlpha(alphaTween.EaseFloat(), 0, true);
        }
    }
}
