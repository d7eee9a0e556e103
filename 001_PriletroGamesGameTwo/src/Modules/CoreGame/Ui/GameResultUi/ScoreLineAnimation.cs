/*
 * Animates one row of the score screen: a left and a right animation play together, and when the
 * left one finishes, the row's content graphics fade in. Start stores the fade duration and
 * playback speed and schedules the animations after StartDelay on a game timer. Skip stops that
 * timer and jumps both animations to their end with the content fully visible, while Reset rewinds
 * them and hides the content instantly. Duration lets the caller compute when the row is done.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.GameResultUi
{
    [Serializable]
    public class ScoreLineAnimation
    {
        public MaskableGraphic[] ContentUi;
        public Animation LeftAnimation;
        public Animation RightAnimation;
        public float StartDelay;

        private float contentFadeDuration;
        private float animationSpeed;
        private ITimer timerObject;

        public float Duration
        {
            get
            {
                // Picks the longer of the two clips, e.g. left 0.8 s and right 1.2 s give 1.2 s;
                // equal lengths return the right one.
                if (LeftAnimation.clip.length > RightAnimation.clip.length)
                {
                    return LeftAnimation[LeftAnimation.clip.name].length;
                }
                return RightAnimation[RightAnimation.clip.name].length;
            }
        }

        public void Reset()
        {
            LeftAnimation.Reset(LeftAnimation.clip.name);
            RightAnimation.Reset(RightAnimation.clip.name);
            ResetContent();
        }

        public void Start(float contentFadeDuration, float animationSpeed)
        {
            this.contentFadeDuration = contentFadeDuration;
            this.animationSpeed = animationSpeed;
            // A zero delay plays right away; the timer is created in either case, which gives Skip
            // a timer to stop.
            if (StartDelay == 0)
            {
                PlayAnimations();
            }
            timerObject = TimerFactory.Instance.CreateTimer(TimerType.Game, StartDelay, OnPlay, true);
        }

        public void Skip()
        {
            // Needs Start to have run first, since timerObject is only assigned there.
            timerObject.Stop();
            SkipAniamtions();
        }

        public void PlayAnimations()
        {
            RightAnimation.PlayDefault(animationSpeed);
            // The completion callback is attached only to the left animation, so the content fade
            // follows that clip, not the right one.
            LeftAnimation.PlayDefault(animationSpeed, OnPlayContentAnimations);
        }

        private void ResetContent()
        {
            SetContentAlpha(0);
        }

        private void OnPlay(object data)
        {
            PlayAnimations();
        }

        private void PlayContentAnimations()
        {
            foreach (var text in ContentUi)
            {
                text.CrossFadeAlpha(1f, contentFadeDuration, true);
            }
        }

        private void SkipAniamtions()
        {
            LeftAnimation.SetToEnd(LeftAnimation.clip.name);
            RightAnimation.SetToEnd(RightAnimation.clip.name);
            SkipTextAnimations();
        }

        private void SkipTextAnimations()
        {
            SetContentAlpha(1);
        }

        private void SetContentAlpha(float alpha)
        {
            foreach (var text in ContentUi)
            {
                // Zero duration applies the alpha instantly; this backs both the reset to 0 and
                // the skip to 1.
                text.CrossFadeAlpha(alpha, 0, true);
            }
        }

        private void OnPlayContentAnimations()
        {
            PlayContentAnimations();
        }
    }
}
