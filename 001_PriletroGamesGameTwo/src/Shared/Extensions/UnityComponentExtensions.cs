using System;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Extensions
{
    public static class UnityComponentExtensions
    {
        /// <summary>
        /// Plays the animation's default clip at the given speed; a negative speed plays it backwards
        /// from its end. With continueFromCurrentTime the clip goes on from where it stands.
        /// </summary>
        public static void PlayDefault(this Animation animation, float speed = 1f, bool continueFromCurrentTime = false)
        {
            animation.Play(animation.clip.name, speed, continueFromCurrentTime);
        }

        /// <summary>
        /// Plays the default clip at the given speed and calls finished once it has played through.
        /// </summary>
        public static void PlayDefault(this Animation animation, float speed, Action finished)
        {
            animation.PlayDefault(speed);

            TimerFactory.Instance.CreateTimer(TimerType.Game, animation.clip.length / Mathf.Abs(speed), timer => finished());
        }

        public static void Play(this Animation animation, string clipName, float speed, bool continueFromCurrentTime)
        {
            var state = animation[clipName];
            var time = state.time;

            animation.Play(clipName);

            state.speed = speed;
            state.time = continueFromCurrentTime ? time : speed < 0 ? state.length : 0f;
        }

        /// <summary>
        /// Stops the animation and shows the clip's first frame.
        /// </summary>
        public static void Reset(this Animation animation, string clipName)
        {
            animation.Show(clipName, 0f);
        }

        /// <summary>
        /// Stops the animation and shows the clip's last frame.
        /// </summary>
        public static void SetToEnd(this Animation animation, string clipName)
        {
            animation.Show(clipName, 1f);
        }

        private static void Show(this Animation animation, string clipName, float normalizedTime)
        {
            var state = animation[clipName];

            state.enabled = true;
            state.weight = 1f;
            state.normalizedTime = normalizedTime;
            animation.Sample();
            state.enabled = false;
        }

        /// <summary>
        /// Fades the volume from where it stands to the target volume within the duration, on game time
        /// or, with ignoreTimeScale, on real time.
        /// </summary>
        public static void Fade(this AudioSource audioSource, float duration, float targetVolume, bool ignoreTimeScale)
        {
            var startVolume = audioSource.volume;
            var timer = TimerFactory.Instance.CreateTimer(ignoreTimeScale ? TimerType.Realtime : TimerType.Game, duration, duration / 20f, timer => audioSource.volume = targetVolume, false);

            timer.Ticked += tick => audioSource.volume = Mathf.Lerp(startVolume, targetVolume, tick.ElapsedTime / duration);
            timer.Start();
        }

        /// <summary>
        /// Sets the alpha of every graphic below the transform to from, then fades it to to within the duration.
        /// </summary>
        public static void CrossFadeGraphics(this RectTransform rectTransform, float from, float to, float duration)
        {
            foreach (var graphic in rectTransform.GetComponentsInChildren<UnityEngine.UI.Graphic>())
            {
                graphic.CrossFadeAlpha(from, 0f, true);
                graphic.CrossFadeAlpha(to, duration, true);
            }
        }
    }
}
