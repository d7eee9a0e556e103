/*
 * Counts a value down to zero over a set duration while adding its points to a running total shown
 * in a separate text. A ticker is bound once to its points text and starting total, and
 * StartTicker is then called again for each stage. Finish adds the stage's full Points to
 * BasePoints, so totals carry from one stage to the next. Update drives Tick every frame while a
 * ticker runs.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.GameResultUi
{
    using System;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Shared.Utils.Timers;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Globalization;


    public class TickerElementUi : BaseUi
    {
        private TickerData data;
        private ITimer timer;
        private float stepsPerTick;
        private Action onDone;

        private bool isTickering;

        /// <summary>
        /// Points earned so far: the base plus the part of the value already counted off; e.g.
        /// Value 4 at 50 points with CurrentValue 1 gives BasePoints + 150.
        /// </summary>
        private float CurrentPoints
        {
            get { return BasePoints + ((data.Value - CurrentValue) * data.PointsPerValue); }
        }

        private float BasePoints { get; set; }
        private float CurrentValue { get; set; }
        private Text PointsText { get; set; }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) {
                return;
            }

            base.Initialize(context);
        }

        public void Initialize(Text PointsText, int startValue)
        {
            this.PointsText = PointsText;

            BasePoints = startValue;
        }



        public void StartTicker(TickerData data, float tickerDuration, Action onDone)
        {
            this.data = data;
            this.onDone = onDone;

            CurrentValue = data.Value;
            data.ValueText.text = data.Value.ToString(data.StringFormat, 
                                  CultureInfo.CreateSpecificCulture("de-DE"));

            timer = TimerFactory.Instance.CreateTimer(TimerType.Game, true);
            // The amount removed per unit of the timer's elapsed time; e.g. 4 over 2 gives 2, so
            // the count reaches 0 when the elapsed time equals the duration.
            stepsPerTick = data.Value / tickerDuration;
            isTickering = true;

            // A zero value is finished at once, but isTickering stays true. The next Update
            // therefore still ticks, finds 0, runs Finish again (adding 0) and then onDone.
            if (data.Value == 0)
            {
                // Ticker with 0 value should be finished immediately
                Finish();
            }
        }

        public void StopTicker()
        {
            isTickering = false;
            timer.Stop();
        }

        private void Update()
        {
            if (!isTickering) {
                return;
            }

            if (data == null) {
                return;
            }

            Tick();
        }

        private void Tick()
        {
            // CurrentValue can drop below 0 on the last frame; Finish then sets it to 0 and writes
            // the exact total.
            CurrentValue = data.Value - timer.ElapsedTime * stepsPerTick;
            data.ValueText.text = CurrentValue.ToString(data.StringFormat,
                                  CultureInfo.CreateSpecificCulture("de-DE"));

            PointsText.text = CurrentPoints.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));

            if (CurrentValue <= 0) {
                // Finish runs before onDone so the next stage sees the updated BasePoints;
                // isTickering is cleared after onDone, so a ticker restarted on this element
                // inside onDone would be left stopped.
                Finish();
                
                if (onDone != null) {
                    onDone();
                }

                isTickering = false;
            }
        }

        public void Finish()
        {
            BasePoints += data.Points;
            CurrentValue = 0;
            PointsText.text = BasePoints.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
            data.ValueText.text = "0";
        }

        public class TickerData
        {
            public TickerData()
            {
                StringFormat = "N0";
            }

            public Text ValueText { get; set; }
            public float Value { get; set; }
            public float PointsPerValue { get; set; }

            public float Points
            {
                get { return Value * PointsPerValue; }
            }

            public string StringFormat { get; set; } 
        }
    }
}
