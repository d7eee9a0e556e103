/*
 * The root canvas of the Main scene. It holds every window, each one known by the route it
 * represents, the flag sprites of the nations, and loads images from the web for list items.
 * It lives below the MainComponent and is kept across scene loads with it; the static members use
 * the first canvas that awoke, not the copy that comes with a reloaded Main scene and is removed.
 */
using System;
using System.Collections;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared
{
    public class MainCanvas : MonoBehaviour
    {
        private static MainCanvas _instance;

        /// <summary>
        /// Flag sprites, each named after the nation it shows.
        /// </summary>
        public Sprite[] NationFlagSprites;

        protected virtual void Awake()
        {
            if (_instance == null) _instance = this;
        }

        /// <summary>
        /// Returns the window of type T that represents the given route, inactive ones included.
        /// </summary>
        public T GetUi<T>(RouteTypes routeType) where T : WindowUi
        {
            foreach (T ui in GetComponentsInChildren<T>(true))
            {
                if (ui.TargetRouteType == routeType)
                {
                    return ui;
                }
            }

            return null;
        }

        public static Sprite GetNationFlagSprite(string nation)
        {
            foreach (Sprite sprite in _instance.NationFlagSprites)
            {
                if (sprite != null && sprite.name == nation)
                {
                    return sprite;
                }
            }

            return null;
        }

        /// <summary>
        /// Downloads the image and hands it on as a sprite, or null when the download failed.
        /// </summary>
        public static void LoadImage(string url, Action<Sprite> onLoaded)
        {
            _instance.StartCoroutine(_instance.LoadImageRoutine(url, onLoaded));
        }

        private IEnumerator LoadImageRoutine(string url, Action<Sprite> onLoaded)
        {
            WWW www = new WWW(url);

            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("MainCanvas.LoadImage( " + url + " ) failed: " + www.error);
                onLoaded(null);
                yield break;
            }

            Texture2D texture = www.texture;
            onLoaded(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }
    }
}
