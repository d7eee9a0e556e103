/*
 * Runs the end-of-game bonus tally in three stages: distance, power-ups and country coins. Show
 * fills the texts from a SubscoreData and primes two TickerElementUi instances. One counts the
 * bonus subtotal from 0 and the other counts the final score from BaseScore. Each stage feeds the
 * same TickerData to both tickers. Only the subtotal ticker's completion callback moves on, by
 * playing a slide clip and waiting its length on a game timer before the next stage starts. Show
 * must run before StartAnimations or SkipAnimations, since both read the stored data.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.GameResultUi
{
    using System;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Shared.Extensions;
    using Priletro.Games.GameTwo.Shared.Notifications;
    using Priletro.Games.GameTwo.Shared.Utils.Timers;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Globalization;
    using Priletro.Games.GameTwo.Shared;

    public class SubscoreUi : BaseUi
    {
        public Animation SubscoreMoveNextAnimation;
        public TickerElementUi SubscoreTickerElementUi;
        public TickerElementUi FinalScoreTickerElementUi;
        public Text FinalScoreText;

        public Text TotalBonusScoreText;

        public Text DistanceText;
        public Text PowerUpsText;
        public Text CountryCoinsText;

        private float tickerDuration;
        /// <summary>
        /// Set by Show and read by every later stage and by SkipAnimations.
        /// </summary>
        private SubscoreData data;
        private Action onDone;

        /// <summary>
        /// Pending wait for a slide clip to end; StartAnimationTimer stops any previous one, so at
        /// most one is alive.
        /// </summary>
        private ITimer animationTimer;

        private string MoveToPowerUpsAnimation = "SubscoreMoveNext1";
        private string MoveToCountryCoinAnimation = "SubscoreMoveNext2";

        public void Show(SubscoreData data)
        {
            this.data = data;

            TotalBonusScoreText.text = "0";

            // Both tickers add each finished stage's points to their base, so the subtotal and the
            // final score grow by the same amount from 0 and from BaseScore.
            SubscoreTickerElementUi.Initialize(TotalBonusScoreText, 0);
            FinalScoreTickerElementUi.Initialize(FinalScoreText, data.BaseScore);
            // Distance is stored in meters and shown in kilometers with two decimals and German
            // separators, e.g. 2500 becomes "2,50".
            DistanceText.text = (data.Distance / 1000f).ToString("N2", 
                                 CultureInfo.CreateSpecificCulture("de-DE"));
            
            PowerUpsText.text = data.PowerUpCount.ToString();
            CountryCoinsText.text = data.CountryCoinCount.ToString();

            SubscoreMoveNextAnimation.Reset(MoveToPowerUpsAnimation);
        }

        public void StartAnimations(float duration, Action onDone)
        {
            this.onDone = onDone;
            
            this.tickerDuration = duration;

            // The value is in kilometers, so points per value is scaled by 1000 to keep the stage
            // total equal to Distance * PointsPerMeter; e.g. 2500 m at 0.4 gives Value 2.5,
            // PointsPerValue 400 and 1000 points.
            var distanceData = new TickerElementUi.TickerData
                               {
                                   ValueText = DistanceText,
                                   Value = data.Distance / 1000f, 
                                   PointsPerValue = data.PointsPerMeter * 1000f,
                                   StringFormat = "N2"
                               };

            Notify(new DelegateNotification(this, NoteTypes.TickerElementStart));

            // Only this ticker gets a callback; the final-score ticker runs with the same data and
            // duration, so both reach the same stage total.
            SubscoreTickerElementUi.StartTicker(distanceData, tickerDuration, OnShowPowerUpSubscore);
            FinalScoreTickerElementUi.StartTicker(distanceData, tickerDuration, null);
        }

        public void SkipAnimations()
        {
            // A skip can come during a stage or during a slide, so both the pending timer and the
            // two tickers, which carry the chain forward, are stopped.
            if (animationTimer != null) {
                animationTimer.Stop();
            }

            SubscoreTickerElementUi.StopTicker();
            FinalScoreTickerElementUi.StopTicker();
            SubscoreMoveNextAnimation.Stop();
            // Jumps the slide to the end of the last clip, the country-coin layout.
            SubscoreMoveNextAnimation.SetToEnd(MoveToCountryCoinAnimation);

            CountryCoinsText.text = "0";

            // Totals come from the precomputed FinalSubscore and FinalScore, not from the tickers;
            // unlike the normal path, onDone is not invoked here.
            TotalBonusScoreText.text = data.FinalSubscore.ToString("N0", 
                                       CultureInfo.CreateSpecificCulture("de-DE"));

            FinalScoreText.text = data.FinalScore.ToString("N0", 
                                  CultureInfo.CreateSpecificCulture("de-DE"));

            Notify(new DelegateNotification(this, NoteTypes.TickerElementEnd));
        }

        private void StartAnimationTimer(float duration, TimerEventHandler elapsedEvent)
        {
            if (animationTimer != null) {
                animationTimer.Stop();
            }

            animationTimer = TimerFactory.Instance.CreateTimer(TimerType.Game, duration, elapsedEvent, true, null);
        }

        private void AnimateToNextBonusType(string clipName, TimerEventHandler elapsedHandler)
        {
            // The wait equals the clip's length, so the next stage starts as the slide ends.
            var duration = SubscoreMoveNextAnimation[clipName].length;

            StartAnimationTimer(duration, elapsedHandler);

            SubscoreMoveNextAnimation.Play(clipName, 1, true);
        }

        /// <summary>
        /// Callback from the distance subtotal ticker; ends that stage and slides to the power-up
        /// entry.
        /// </summary>
        private void OnShowPowerUpSubscore()
        {
            Notify(new DelegateNotification(this, NoteTypes.TickerElementEnd));

            AnimateToNextBonusType(MoveToPowerUpsAnimation, OnShowingPowerUpSubscore);
        }

        private void OnShowingPowerUpSubscore(ITimer timer)
        {
            // The power-up count ticks down to 0 while PointsPerPowerUp points are added for each
            // unit.
            var powerUpData = new TickerElementUi.TickerData
                              {
                                  ValueText = PowerUpsText,
                                  Value = data.PowerUpCount,
                                  PointsPerValue = data.PointsPerPowerUp
                              };

            Notify(new DelegateNotification(this, NoteTypes.TickerElementStart));

            SubscoreTickerElementUi.StartTicker(powerUpData, tickerDuration, OnShowCountryCoinSubscore);
            FinalScoreTickerElementUi.StartTicker(powerUpData, tickerDuration, null);
        }

        private void OnShowCountryCoinSubscore()
        {
            Notify(new DelegateNotification(this, NoteTypes.TickerElementEnd));

            AnimateToNextBonusType(MoveToCountryCoinAnimation, OnShowingCountryCoinSubscore);
        }

        private void OnShowingCountryCoinSubscore(ITimer timer)
        {

            // Last stage; the subtotal ticker's completion leads to OnSubscoreAnimationsFinished.
            var cccData = new TickerElementUi.TickerData
                          {
                              ValueText = CountryCoinsText,
                              Value = data.CountryCoinCount,
                              PointsPerValue = data.PointsPerCountryCoin
                          };

            Notify(new DelegateNotification(this, NoteTypes.TickerElementStart));

            SubscoreTickerElementUi.StartTicker(cccData, tickerDuration, OnSubscoreAnimationsFinished);
            FinalScoreTickerElementUi.StartTicker(cccData, tickerDuration, null);
        }

        /// <summary>
        /// Reached only through the subtotal ticker's callbacks, so onDone runs once the
        /// country-coin stage has counted down.
        /// </summary>
        private void OnSubscoreAnimationsFinished()
        {
            Notify(new DelegateNotification(this, NoteTypes.TickerElementEnd));

            if (onDone != null) {
                onDone();
            }
        }

        /// <summary>
        /// Inputs for the tally; FinalSubscore and FinalScore are read only when skipping, where
        /// they replace the tickers' running totals.
        /// </summary>
        public class SubscoreData
        {

            public int BaseScore { get; set; }
            public int PowerUpCount { get; set; }
            public int PointsPerPowerUp { get; set; }
            public float Distance { get; set; }
            public float PointsPerMeter { get; set; }
            public int CountryCoinCount { get; set; }
            public float PointsPerCountryCoin { get; set; }
            public int FinalSubscore { get; set; }
            public int FinalScore { get; set; }
        }
    }
}
