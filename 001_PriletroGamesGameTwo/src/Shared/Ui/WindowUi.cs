using System;
using System.Collections;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// A screen of the MainCanvas. Show activates it and plays its show animation, Hide plays the
    /// hide animation and deactivates it at the end. AnimationFinished tells the clip's name when
    /// either animation has finished.
    /// </summary>
    public abstract class WindowUi : RoutableUi
    {
        public string ShowUiAnimation = "Show";
        public string HideUiAnimation = "Hide";

        [SerializeField]
        protected Animation _animation;

        public event Action<string> AnimationFinished;

        public virtual void Show()
        {
            gameObject.SetActive(true);

            StartCoroutine(PlayAnimation(ShowUiAnimation, false));
        }

        public virtual void Hide()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            StartCoroutine(PlayAnimation(HideUiAnimation, true));
        }

        /// <summary>
        /// Hands the route a button asked for on as this window's own.
        /// </summary>
        protected void UiOnExecuteRoute(RoutableUi source, RouteTypes routeType, object data = null)
        {
            OnExecuteRoute(routeType, data);
        }

        private IEnumerator PlayAnimation(string animationName, bool deactivate)
        {
            _animation.Play(animationName);

            yield return new WaitForSeconds(_animation[animationName].length);

            var handler = AnimationFinished;
            if (handler != null)
            {
                handler(animationName);
            }

            if (deactivate)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
