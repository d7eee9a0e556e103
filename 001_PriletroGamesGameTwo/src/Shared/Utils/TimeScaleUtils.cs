using UnityEngine;

using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Timers;

/// <summary>
/// Utility class providing access to Time.TimeScale targets.
/// </summary>
namespace Priletro.Games.GameTwo.Shared.Utils
{
    public static class TimeScaleUtils
    {
        static float _pauseTimeScale = 1.0f;
        static float timeScale = 1.0f;

        public static float MaxTimeScale
        {
            get;
            set;
        }

        /// <summary>
        /// Sets timescale to 1.0f thats the default value.
        /// </summary>
        public static void ResetTimeScale()
        {
            Time.timeScale = 1.0f;
            TimerFactory.Instance.IsPaused = false;
            MainContext.GetInstance(MainContextIdentifier.Main).Notify(
                new DelegateNotification(
                    null, NoteTypes.TimeScaleReset, Time.timeScale));
        }

        /// <summary>
        /// Pauses game and stores current timescale.
        /// </summary>
        public static void PauseTimeScale()
        {
            _pauseTimeScale = Time.timeScale;
            Time.timeScale = 0;
            TimerFactory.Instance.IsPaused = true;
        }

        /// <summary>
        /// Resumes game at stored timescale value.
        /// </summary>
        public static void ResumeTimeScale()
        {
            Time.timeScale = _pauseTimeScale;
            TimerFactory.Instance.IsPaused = false;
        }

        /// <summary>
        /// Increases timescale by given amount.
        /// </summary>
        /// <param name="amount">Amount to increase by</param>
        public static void IncreaseTimeScale(float amount)
        {
            if(Time.timeScale + amount > MaxTimeScale) {
                Time.timeScale = MaxTimeScale;
            } else {
                Time.timeScale += amount;
            }
            
            MainContext.GetInstance(MainContextIdentifier.Main).Notify(
                new DelegateNotification(
                    null, NoteTypes.TimeScaleIncreased, Time.timeScale));
        }

        /// <summary>
        /// Decreases timescale by given arbitrary amount
        /// </summary>
        /// <param name="amount">Amount to decrease by</param>
        public static void DecreaseTimeScale(float amount)
        {
            Time.timeScale -= amount;
            MainContext.GetInstance(MainContextIdentifier.Main).Notify(
                new DelegateNotification(
                    null, NoteTypes.TimeScaleDecreased, Time.timeScale));
        }

        /// <summary>
        /// Toggles between timescale 1.0f and the last stored timescale.
        /// </summary>
        public static void ToggleTimeScale()
        {
            if(Time.timeScale > 1.0f || Time.timeScale < 1.0f) {
                timeScale = Time.timeScale;
                Time.timeScale = 1.0f;
            } else if(Time.timeScale == 1.0f) {
                Time.timeScale = timeScale;
            }

            MainContext.GetInstance(MainContextIdentifier.Main).Notify(
                new DelegateNotification(
                    null, NoteTypes.TimeScaleToggled, Time.timeScale));
        }
    }
}
