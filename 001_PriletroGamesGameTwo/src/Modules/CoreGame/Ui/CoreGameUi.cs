/*
 * Drives the in-game HUD window from calls made by the game, and reports pause-button routes back
 * out through PauseClicked. The start, resume and respawn countdowns subscribe to a timer and show
 * how many ticks remain, then hide the text when it elapses. LivesChanged compares the new count
 * with the last one to choose a lost or gained animation. A life loss fades the overlays in, then
 * out, through two chained game timers that each last half of LiveLostAnimationDuration. Reset
 * removes the countdown handlers and restores the overlay, tutorial and score state, and runs on
 * Initialize, Show, GameStart and OnDisable.
 */
using System;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using UnityEngine.UI;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui.HudUi;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui
{
    public class CoreGameUi : WindowUi
    {
        /// <summary>
        /// Raised with only the route type of a pause-button route; the source and data are
        /// dropped.
        /// </summary>
        public event Action<RouteTypes> PauseClicked;

        public Image ControlPadImage;
        public Image BallMarkerImage;
        /// <summary>
        /// Split in two equal halves: the overlays fade in during the first and fade out during the
        /// second.
        /// </summary>
        public float LiveLostAnimationDuration;
        /// <summary>
        /// Played on the last entry of LiveAnimations when a lost life's index falls past the end
        /// of that array.
        /// </summary>
        public string ExtraLiveLostAnimationName = "ScaleHighlight";
        public Text GameStartText;
        public RectTransform GameStartContainer;

        public float TutorialUiAnimationSpeed = 1f;
        public RectTransform TutorialEndContainer;
        public Text TimerText;

        public Image[] LiveLostOverlays;
        public Image[] LiveImages;
        public Animation[] LiveAnimations;
        public BuffUi BuffUi;
        public ScoreUi ScoreUi;

        public RoutableButtonUi PauseButton;
        public Image PauseDisabledImage;


        /// <summary>
        /// Starts at 0 and is compared with each new count in LivesChanged; Reset leaves it
        /// unchanged.
        /// </summary>
        private int currentLives;

        /// <summary>
        /// Holds the pending overlay phase timer, so a new loss stops it before starting its own.
        /// </summary>
        private ITimer animationTimer;
        /// <summary>
        /// The most recent countdown timer, kept so Reset can unsubscribe from it.
        /// </summary>
        private ITimer counterTimer;

        public Animation TutorialAnimation;
        public float TutorialBlendDuration = 0.5f;

        /// <summary>
        /// Resetting here removes the countdown handlers while the window is inactive.
        /// </summary>
        private void OnDisable()
        {
            Reset();
        }



        #region Public methods

        public override void Initialize(MainContext context)
        {
            // Prevents a second subscription to the pause button's ExecuteRoute.
            if (IsInitialized)
                return;

            base.Initialize(context);

            PauseButton.ExecuteRoute += UiExecuteRouteClicked;
            PauseButton.Initialize(context);

            Reset();
        }

        public override void Show()
        {
            base.Show();
            Reset();
        }

        /// <summary>
        /// Requires no coroutine to wait for the ui animation to complete.
        /// Needed exactly once at the start of the game since the window
        /// is hidden in code, after the camera blur.
        /// </summary>
        public void ShowAfterHide()
        {
            // Unlike Show, this does not call Reset.
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        private void UiExecuteRouteClicked(RoutableUi source, RouteTypes routeType, object data)
        {
            if (PauseClicked != null)
                PauseClicked(routeType);
        }

        public void TriggerPauseMode()
        {
            // Routes the window itself with the pause button's target route and no data, instead
            // of raising PauseClicked directly.
            OnExecuteRoute(PauseButton.TargetRouteType, null);
        }

        public void Reset()
        {
            // Stays null until the first countdown starts.
            if (counterTimer != null)
            {
                counterTimer.Ticked -= OnCounterTimerTicked;
                counterTimer.Elapsed -= OnCounterTimerElapsed;
            }
            
            // Only the extra-life animation on the last slot is reset; the other live animations
            // keep their state.
            LiveAnimations[LiveAnimations.Length - 1].Reset(ExtraLiveLostAnimationName);
            ScoreUi.Reset();
            ResetLiveLostOverlays();
            ResetTutorialAnimations();
        }

        private void ResetTutorialAnimations()
        {
           
            // Puts the tutorial animation at its final frame and makes the end container
            // transparent at once.
            TutorialAnimation.SetToEnd(TutorialAnimation.clip.name);
            TutorialEndContainer.CrossFadeGraphics(0f, 0f, 0f);
          
        }


        public void GameStart()
        {
            Reset();
            // The start container stays visible until GameStarting swaps it for the countdown.
            GameStartContainer.gameObject.SetActive(true);
        }


        public void GameStarting(ITimer timer)
        {
            GameStartContainer.gameObject.SetActive(false);
            ShowTimerText(timer);
        }

        public void GameResuming(ITimer timer)
        {
            ShowTimerText(timer);
        }


        public void RespawnStart()
        {
            GameStartContainer.gameObject.SetActive(true);
        }

        public void RespawnTransition(ITimer timer)
        {
            GameStartContainer.gameObject.SetActive(false);
            ShowTimerText(timer);
        }

        public void EnableTutorialEndText(bool enable)
        {
            // When disabling, the container is deactivated and its animation and alpha are reset
            // for the next time it is shown.
            TutorialEndContainer.gameObject.SetActive(enable);
            
            if (enable)
            {
                TutorialAnimation.PlayDefault(TutorialUiAnimationSpeed);
                TutorialEndContainer.CrossFadeGraphics(0f, 1f, TutorialBlendDuration);
            }
            else
            {
                ResetTutorialAnimations();
            }
        }

        public void ControlPadChanged(ControlPad controlPad)
        {
            // The pad is sized from this window's rect; for example, 1080 by 1920 with
            // RelativeSize (1, 0.25) gives 1080 by 480.
            var dimensions = gameObject.GetComponent<RectTransform>().rect;
            var width = dimensions.width * controlPad.RelativeSize.x;
            var height = dimensions.height * controlPad.RelativeSize.y;

            ControlPadImage.rectTransform.sizeDelta = new Vector2(width, height);
        }


        public void BuffElapsed(Buff buff)
        {
            BuffUi.HideBuff(buff);
        }

        public void BuffCollected(Buff buff)
        {
            BuffUi.ShowBuff(buff);
        }


        public void ScoreChanged(ScoreStats stats)
        {
            ScoreUi.UpdateScore(stats);
        }

        public void DistanceChanged(float newDistance)
        {
            ScoreUi.UpdateDistance(newDistance);
        }

        public void ScoreSettingsChanged(ScoreSettings data)
        {
            ScoreUi.UpdateDefaultValues(data);
        }

        public void LivesChanged(int lives)
        {
            // For example, going from 3 lives to 2 calls PlayLiveLostAnimation(2, 1), and going
            // from 1 to 3 calls PlayLiveGainedAnimation(1, 2); with an equal count the gained loop
            // runs zero times.
            if (currentLives > lives)
                PlayLiveLostAnimation(currentLives - 1, lives - 1);
            else
                PlayLiveGainedAnimation(currentLives, lives - 1);

            currentLives = lives;
        }

        private void OnCounterTimerElapsed(ITimer timer)
        {
            TimerText.gameObject.SetActive(false);
            timer.Ticked -= OnCounterTimerTicked;
            timer.Elapsed -= OnCounterTimerElapsed;
        }

        private void OnCounterTimerTicked(ITimer timer)
        {
            // Shows the ticks remaining; for example, MaxTickCount 3 after one tick shows 2.
            TimerText.text = (timer.MaxTickCount - timer.Ticks).ToString("0");
        }

        private void ShowTimerText(ITimer timer)
        {
            // A new countdown replaces the stored timer, so Reset can only unsubscribe from the
            // latest one.
            counterTimer = timer;
            timer.Ticked += OnCounterTimerTicked;
            timer.Elapsed += OnCounterTimerElapsed;
            TimerText.gameObject.SetActive(true);
            // Shows the full count at once, before the first tick arrives.
            TimerText.text = timer.MaxTickCount.ToString("0");
        }

        public void DisablePauseButton()
        {
            PauseDisabledImage.enabled = true;
            // The disabled look comes from hiding the button's own Image and showing a separate
            // one.
            PauseButton.gameObject.GetComponent<Image>().enabled = false;
        }

        public void EnablePauseButton()
        {
            PauseDisabledImage.enabled = false;
            PauseButton.gameObject.GetComponent<Image>().enabled = true;
        }

        private void PlayLiveLostAnimation(int startIndex, int endIndex)
        {
            FadeInLiveLostOverlays();

            if (animationTimer != null)
                animationTimer.Stop();
            // When this first half ends, OnFadeOutLiveOverlays starts the fade-out half.
            animationTimer = TimerFactory.Instance.CreateTimer(TimerType.Game, LiveLostAnimationDuration / 2f, OnFadeOutLiveOverlays);

            // Guards against a negative index when the previous count was 0.
            if (startIndex < 0)
                startIndex = 0;

            // Animates each slot from endIndex + 1 up to startIndex; for example, going from 5 to
            // 3 lives animates slots 3 and 4.
            for (var i = endIndex + 1; i <= startIndex; i++)
            {
                if (i >= LiveAnimations.Length)
                {
                    // An index past the array plays the extra-life animation once and ends the
                    // loop, so no higher slots are touched.
                    LiveAnimations[LiveAnimations.Length - 1].Play(ExtraLiveLostAnimationName);
                    return;
                }
                // Passes -2f here, where gained lives pass 1.5f.
                LiveAnimations[i].PlayDefault(-2f);
            }
        }

        private void ClearLives()
        {
            for (var i = 0; i < LiveAnimations.Length; i++)
            {
                LiveAnimations[i].Reset(LiveAnimations[i].clip.name);
            }
        }

        #region Private methods

        private void FadeInLiveLostOverlays()
        {
            foreach (var image in LiveLostOverlays)
            {
                FadeIn(image, LiveLostAnimationDuration / 2f);
            }
        }

        private void FadeIn(Image image, float duration)
        {
            image.gameObject.SetActive(true);

            // Setting alpha to 0 instantly first makes every loss restart the fade from
            // transparent, even if a fade was already running.
            image.CrossFadeAlpha(0, 0, true);
            image.CrossFadeAlpha(1, duration, true);
        }

        private void FadeOut(Image image, float duration)
        {
            image.CrossFadeAlpha(0, duration, true);
        }

        private void FadeOutLiveLostOverlays()
        {
            foreach (var image in LiveLostOverlays)
            {
                FadeOut(image, LiveLostAnimationDuration / 2f);
            }
        }

        private void ResetLiveLostOverlays()
        {
            foreach (var image in LiveLostOverlays)
            {
                // Alpha is zeroed before deactivation, so the next FadeIn starts from a hidden
                // image.
                image.CrossFadeAlpha(0, 0, false);
                image.gameObject.SetActive(false);
            }
        }

        private void OnFadeOutLiveOverlays(object data)
        {
            FadeOutLiveLostOverlays();

            if (animationTimer != null)
                animationTimer.Stop();
            // The second half ends in OnFadedOutLiveOverlays, which deactivates the overlays.
            animationTimer = TimerFactory.Instance.CreateTimer(TimerType.Game, LiveLostAnimationDuration / 2f, OnFadedOutLiveOverlays);
        }

        private void OnFadedOutLiveOverlays(object data)
        {
            ResetLiveLostOverlays();
        }

        #endregion

        private void PlayLiveGainedAnimation(int startIndex, int endIndex)
        {
            if (startIndex < 0)
                startIndex = 0;

            for (var i = startIndex; i <= endIndex; i++)
            {
                var index = i;
                // Counts beyond the array reuse the last slot, so it may play more than once in
                // one call.
                if (i >= LiveAnimations.Length)
                {
                    index = LiveAnimations.Length - 1;
                }
                LiveAnimations[index].PlayDefault(1.5f);
            }
        }

        public void UpdateBallMarker(Vector3 ballPosition, float minScreenX, float maxScreenX)
        {
            var markerPosition = GetMarkerPosition(ballPosition, minScreenX, maxScreenX);
            // Only x follows the ball; the marker keeps its current y.
            markerPosition.y = BallMarkerImage.rectTransform.anchoredPosition.y;
            BallMarkerImage.rectTransform.anchoredPosition = markerPosition;
        }

        private Vector3 GetMarkerPosition(Vector3 ballPosition, float minScreenX, float maxScreenX)
        {
            // Converts the ball's world position to a screen point with the main camera.
            var markerPosition = Camera.main.WorldToScreenPoint(ballPosition);

            var widthControlpad = ControlPadImage.rectTransform.sizeDelta.x;
            var center = ControlPadImage.rectTransform.anchoredPosition.x;
            // Bounds of the pad's width around its center; for example, center 0 and width 400
            // give -200 to 200.
            var minX = (center - (widthControlpad / 2.0f));
            var maxX = (center + (widthControlpad / 2.0f));

            markerPosition.x = MathUtils.ConvertToRange(markerPosition.x, minScreenX, maxScreenX, minX, maxX);

            //prevent marker from starting to move outside the bars
            if (markerPosition.x < minX)
            {
                markerPosition.x = minX;
            }
            else if (markerPosition.x > maxX)
            {
                markerPosition.x = maxX;
            }

            return markerPosition;
        }

        #endregion

    }
}
