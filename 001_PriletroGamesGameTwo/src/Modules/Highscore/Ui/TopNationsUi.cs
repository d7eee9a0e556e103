/*
 * Runs the top-nations teaser: a row of elements showing rank, flag and points that animate in one
 * after another. TopNationsUi.Show waits AnimationStartDelay, then starts each element with a
 * growing delay. Each element plays its two clips and, once the content clip has run, fades in its
 * points and flag. Skip stops the pending start timers and jumps everything to the end state,
 * while Reset hides the points and flags again.
 */
using System;
using System.Globalization;
using Priletro.Games.GameTwo.Modules.Highscore.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Core;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    [Serializable]
    public class TopNationElementUi
    {
        public Text PlaceText;
        public Image NationImage;
        public Text PointsText;

        public Animation ShowContentAnimation;
        public Animation HideTeaserAnimation;

        /// <summary>
        /// Set by Show and read when the timers fire, so the timers use the settings of the latest
        /// Show call.
        /// </summary>
        private NationElementAnimationSettings animationSettings;

        /// <summary>
        /// Holds only the start-delay timer; an element started without delay never sets it.
        /// </summary>
        private ITimer timer;

        public void Show(Single startDelay, NationElementAnimationSettings settings)
        {
            animationSettings = settings;

            // A zero delay starts at once, which is the case for the first element, since its
            // delay begins at 0.
            if (startDelay == 0f)
            {
                StartAnimation();
                return;
            }

            timer = TimerFactory.Instance.CreateTimer(TimerType.Realtime, startDelay, OnStartAnimation);
        }

        public void Reset()
        {
            // Alpha 0 with duration 0 hides the points and the flag instantly.
            PointsText.CrossFadeAlpha(0f, 0f, true);
            NationImage.CrossFadeAlpha(0f, 0f, true);

            ShowContentAnimation.Reset(ShowContentAnimation.clip.name);
            HideTeaserAnimation.Reset(HideTeaserAnimation.clip.name);
        }

        void OnStartAnimation(ITimer timer)
        {
            StartAnimation();
        }

        void StartAnimation()
        {
            ShowContentAnimation.PlayDefault(animationSettings.ClipSpeed);
            HideTeaserAnimation.PlayDefault(animationSettings.ClipSpeed);

            // The fade-in waits for the content clip's length divided by ClipSpeed: a 1 s clip at
            // speed 2 fades in after 0.5 s.
            TimerFactory.Instance.CreateTimer(
                TimerType.Realtime,
                    ShowContentAnimation.clip.length / animationSettings.ClipSpeed,
                    OnFadeIn
            );
        }

        void OnFadeIn(ITimer timer)
        {
            PointsText.CrossFadeAlpha(1f, animationSettings.BlendDuration, true);
            NationImage.CrossFadeAlpha(1f, animationSettings.BlendDuration, true);
        }

        public void Skip()
        {
            timer?.Stop();

            // Duration 0 shows the points and the flag instantly instead of fading them in.
            PointsText.CrossFadeAlpha(1f, 0f, true);
            NationImage.CrossFadeAlpha(1f, 0f, true);

            ShowContentAnimation.SetToEnd(ShowContentAnimation.clip.name);
            HideTeaserAnimation.SetToEnd(HideTeaserAnimation.clip.name);
        }
    }

    public class TopNationsUi : BaseUi
    {
        public GameObject NationHighscoreTeaserContainer;
        public Sprite DefaultSprite;
        public String DefaultScoreText;

        /// <summary>
        /// Seconds before the first element animates; LineDelay is the gap between consecutive
        /// elements.
        /// </summary>
        public Single AnimationStartDelay = 2f;
        public Single LineDelay = 0.2f;

        public NationElementAnimationSettings ElementAnimationSettings;

        public TopNationElementUi[] ElementsUi;

        private ITimer timer;

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);
            Reset();
        }

        public void Loading()
        {
            Reset();
        }

        public void SetTopNation(Int32 index, HighscoreNationDataModel dataModel)
        {
            // The rank text is always set, even for an empty slot; index must lie within
            // ElementsUi.
            ElementsUi[index].PlaceText.text = (index + 1).ToString();

            if (dataModel == null)
            {
                SetDefaultValues(index);
                return;
            }

            ElementsUi[index].PointsText.text = dataModel.Score.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
            ElementsUi[index].NationImage.sprite = MainCanvas.GetNationFlagSprite(dataModel.Nation);
        }

        private void SetDefaultValues(Int32 index)
        {
            ElementsUi[index].PointsText.text = DefaultScoreText;
            ElementsUi[index].NationImage.sprite = DefaultSprite;
        }

        public void Show()
        {
            timer = TimerFactory.Instance.CreateTimer(TimerType.Realtime, AnimationStartDelay, OnStartLineAnimations);
        }

        private void OnStartLineAnimations(ITimer timer)
        {
            var delay = 0f;
            // Each element starts LineDelay after the one before it: with the default 0.2 s, the
            // elements start at 0, 0.2 and 0.4 s after AnimationStartDelay.
            foreach (var element in ElementsUi)
            {
                element.Show(delay, ElementAnimationSettings);
                delay += LineDelay;
            }
        }

        public void Skip()
        {
            timer?.Stop();

            foreach (var element in ElementsUi)
            {
                element.Skip();
            }
        }

        public void Reset()
        {
            foreach (var element in ElementsUi)
            {
                element.Reset();
            }
        }
    }
}
