/*
 * Drives the in-run score HUD: coin total, country-border multiplier, combo subscore and
 * multiplier, country-coin count and distance. UpdateScore compares each incoming ScoreStats value
 * with the last one seen and animates only what changed. A coin change spawns a copy of the
 * subscore text that floats toward the main score and fades. The main score text changes only
 * after ScoreAnimationDelay, through a game timer carrying the ScoreStats. Initialize must run
 * first because it builds the template the floating copies are cloned from.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.HudUi
{
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Data.Stats;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Shared.Utils.Timers;
    using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;

    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using Priletro.Games.GameTwo.Shared.Extensions;
    using System.Globalization;

    public class ScoreUi : BaseUi
    {
        public Animation ScoreAnimation;
        public float ScoreAnimationDelay;
        public Text ScoreText;

        public Animation CountryMultiplierAnimation;
        public Text CountryMultiplierText;

        public Text SubscoreText;
        public SubscoreAnimationSettings SubscoreAnimation;

        public Text CoinMultiplierText;
        public Text DistanceText;

        public Animation CCCAnimation;
        public Text CCCText;

        /// <summary>
        /// Clone of SubscoreText, placed as its sibling, used as the source of every floating copy.
        /// </summary>
        private Text SubscoreTemplate;

        private long currentScore;
        /// <summary>
        /// Both start at 1, so a first update with a multiplier of 1 or a coin count of 1 plays no
        /// animation.
        /// </summary>
        private float currentScoreMultiplier = 1;
        private int cccCount = 1;

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) {
                return;
            }

            base.Initialize(context);

            CreateSubscoreTemplate();

            Reset();
        }

        public void Reset()
        {
            ScoreText.text = "0";
            CountryMultiplierText.text = "x" + "1.0";
            SubscoreText.text = "0";
            DistanceText.text = "0";
            CCCText.text = "0";

            // Removes floating copies still in flight, all of which are children of SubscoreText.
            ClearSubscoreTextAnimations();
        }

        public void UpdateDefaultValues(ScoreSettings scoreSettings)
        {
            CoinMultiplierText.text = "x" + scoreSettings.ComboStartMultiplier.ToString("0.0");
        }

        public void UpdateScore(ScoreStats score)
        {
            if (currentScore != score.Coins) {
                currentScore = score.Coins;

                // The copy is taken before SubscoreText is updated further down, so it shows the
                // combo value from the previous update.
                PlaySubscoreAnimation();
                // The ScoreStats is passed as timer data and read back in
                // OnSubscoreAnimationFinihsed, so ScoreText changes only after the delay.
                TimerFactory.Instance.CreateTimer(TimerType.Game, ScoreAnimationDelay, OnSubscoreAnimationFinihsed, true, score);
            }

            // Exact float comparison; any change in the multiplier replays the animation.
            if (currentScoreMultiplier != score.CountryBorderMultiplier) {
                currentScoreMultiplier = score.CountryBorderMultiplier;

                PlayCountryMultiplierAnimation(score);
            }

            if (cccCount != score.CountryCoinCount &&
                score.CountryCoinCount != (Shared.Utils.Security.SafeInt)null) {
                cccCount = score.CountryCoinCount;

                PlayCCCAnimation(score);
                CCCText.text = score.CountryCoinCount.ToString();
            }

            SubscoreText.text = score.ComboCoins.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
            CoinMultiplierText.text = "x" + score.CoinCombo.Multiplier.ToString("0.0");
        }

        public void UpdateDistance(float distance)
        {
            // Below 500 the distance shows whole meters; from 500 up it shows kilometers with one
            // decimal, e.g. 499.6 gives "500m" and 1234 gives "1.2km". These use the current
            // culture, not the German format used for the scores.
            if (distance < 500f) {
                DistanceText.text = distance.ToString("0") + "m";
            } else {
                DistanceText.text = (distance / 1000f).ToString("0.0") + "km";
            }
        }

        private void PlayCCCAnimation(ScoreStats score)
        {
            CCCAnimation.PlayDefault(1f);

            CCCText.text = score.CountryCoinCount.ToString();
        }

        private void OnSubscoreAnimationFinihsed(ITimer timer)
        {
            PlayMainScoreAnimation((ScoreStats)timer.Data);
        }

        private void PlayMainScoreAnimation(ScoreStats score)
        {
            ScoreAnimation.PlayDefault(1f);

            ScoreText.text = score.Coins.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
        }

        private void PlayCountryMultiplierAnimation(ScoreStats score)
        {
            CountryMultiplierAnimation.PlayDefault(1f);

            CountryMultiplierText.text = "x" + score.CountryBorderMultiplier.ToString("0.0");
        }

        private void PlaySubscoreAnimation()
        {
            Text subscore = CopySubscore();

            SubscoreTextAnimation animation = subscore.gameObject.AddComponent<SubscoreTextAnimation>();

            // The target is the centre of ScoreText raised by half the copy's height, converted
            // from ScoreText's local space to world space; only its y is used.
            Vector3 target = ScoreText.rectTransform.rect.center;
            target.y += subscore.rectTransform.sizeDelta.y / 2f;
            target = ScoreText.rectTransform.TransformPoint(target);

            animation.Play(SubscoreAnimation.Duration, target.y, SubscoreAnimation.EaseType);
        }

        private void CreateSubscoreTemplate()
        {
            SubscoreTemplate = Instantiate(SubscoreText);
            SubscoreTemplate.name = "SubscoreTemplate";

            SubscoreTemplate.rectTransform.SetParent(SubscoreText.transform.parent);

            // The template's text is emptied; each copy takes its text from SubscoreText when it
            // is created.
            SubscoreTemplate.text = string.Empty;
        }

        private Text CopySubscore()
        {
            Text subscore = Instantiate(SubscoreTemplate);
            // Parented under SubscoreText at local position zero, so each copy starts over the
            // subscore and is found by ClearSubscoreTextAnimations.
            subscore.rectTransform.SetParent(SubscoreText.transform, false);
            subscore.transform.localScale = Vector3.one;
            subscore.transform.localPosition = Vector3.zero;
            subscore.text = SubscoreText.text;

            return subscore;
        }

        private void ClearSubscoreTextAnimations()
        {
            SubscoreTextAnimation[] animations = SubscoreText.GetComponentsInChildren<SubscoreTextAnimation>();

            foreach (SubscoreTextAnimation animation in animations) {
                animation.Destroy();
            }
        }

        [Serializable]
        public class ScoreUiSettings
        {
            public Animation ScoreAnimation;
            public float ScoreAnimationDelay;
            public Text ScoreText;
            public Text ScoreShine;

            public Text SubscoreText;
            public SubscoreAnimationSettings SubscoreAnimation;

            public Text MultiplierText;
            public Text DistanceText;
        }

        /// <summary>
        /// Duration and easing given to each floating copy's tweens.
        /// </summary>
        [Serializable]
        public class SubscoreAnimationSettings
        {
            public float Duration;
            public Ease EaseType;
        }
    }
}
