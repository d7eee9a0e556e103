/*
 * Runs the end-of-run results screen as a chain of timed stages. Show fills the score texts, hides
 * the final score, resets every animation, puts the nation panel into its loading state, disables
 * the buttons and starts a delay. The delay starts the score line animations and a separate timer
 * that fades the final score in; once the longest line has finished, the subscore ticker runs, and
 * when it completes the finale plays the final score, decoration and ambassador animations and
 * enables the buttons. The field timer is shared by these stages and replaced at each step, while
 * SkipAnimations can jump straight to the finale once the subscore ticker has started.
 */
using System;
using System.Globalization;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui.GameResultUi;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;
using Random = UnityEngine.Random;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui
{
    public class GameEndUi : WindowUi
    {
        public float StartDelaySeconds = 1;
        public float TickerDuration = 1f;
        public float FinalScoreFadeDelay = 1;
        public float ScoreContentFadeDuration = 0.5f;
        public float ScoreBackgroundAnimationSpeed = 2;

        public Text RunScoreText;
        public Text RunMultiplierText;
        public Text FinalScoreText;
        public Text TotalTimeText;
        public Text ContributionLimitText;
        public SubscoreUi SubscoreUi;
        public NationContributionUi NationContributionUi;

        public Animation FinalScoreTextAnimation;
        public Animation[] FinalScoreDecoAnimations;

        public Button SkipButton;

        public Button ShareButton;

        public Button[] Buttons;
        public SelectableContainerUi TutorialContinueButton;
        public GameObject ButtonsNormalRun;
        public GameObject ButtonsTutorialRun;

        public ScoreLineAnimation[] ScoreLineAnimations;
        public event Action Cancel;
        public event Action EndTutorial;

        private ITimer timer;
        private ITimer finalScoreFadeTimer;

        public Button DalvanoButton;
        public Button LandingPageButton;
        public AmbassadorGameEndSettings AmbassadorSettings;

        /// <summary>
        /// True only between the start of the subscore ticker and the finale; SkipAnimations acts
        /// only while it is set.
        /// </summary>
        private bool _animationStarted;

        private string _dalvanoLink = "http://sponsor.example";
        private string _landingPageLink = "http://landing.example";

        public bool IsLoggedIn { get; set; }

        private bool IsTrainingsRun
        {
            // Any run type other than Normal counts as training and gets the tutorial button set
            // and no nation contribution animation.
            get { return GameStats.Instance.RunType != RunTypes.Normal; }
        }

        public string PlayTime { get; set; }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
                return;

            base.Initialize(context);

            NationContributionUi.Initialize(context);
            // Only one of the two external-link buttons is visible, chosen by whether the device
            // platform is Apple.
            DalvanoButton.gameObject.SetActive(IsIos());
            LandingPageButton.gameObject.SetActive(!IsIos());
        }

        public void OpenLandingPage()
        {
            Application.OpenURL(_landingPageLink);
        }

        public void OpenDalvano()
        {
            Application.OpenURL(_dalvanoLink);
        }

        public bool IsIos()
        {
            return DevicePlatform.GetInstance().Platform == DevicePlatform.Apple;
        }

        public override void Hide()
        {
            base.Hide();

            timer.Reset();
        }

        public override void Show()
        {
            base.Show();

            // Buttons stay disabled, and the skip button visible, until the finale enables them.
            EnableButtons(false);
            ButtonsNormalRun.SetActive(!IsTrainingsRun);
            ButtonsTutorialRun.SetActive(IsTrainingsRun);

            TotalTimeText.text = PlayTime;

            // German number formatting groups thousands with dots, e.g. 12345 coins shows as
            // "12.345".
            RunScoreText.text = GameStats.Instance.Score.Coins.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
            // One decimal place, e.g. a multiplier of 2 shows as "x2.0".
            RunMultiplierText.text = "x" + GameStats.Instance.Score.CountryBorderMultiplier.ToString("0.0");

            SubscoreUi.Show(new SubscoreUi.SubscoreData
            {
                BaseScore = GameStats.Instance.Score.Coins,
                Distance = GameStats.Instance.Score.Distance,
                PointsPerMeter = GameStats.Instance.Score.PointsPerDistance,
                PowerUpCount = GameStats.Instance.Score.PowerUpCount,
                PointsPerPowerUp = GameStats.Instance.Score.PointsPerPowerUp,
                CountryCoinCount = (int)GameStats.Instance.Score.CountryCoinCount,
                PointsPerCountryCoin = GameStats.Instance.Score.PointsPerCountryCoin,
                FinalSubscore = GameStats.Instance.Score.BonusScore,
                FinalScore = GameStats.Instance.Score.FinalScore
            });

            ShowAmbassadors();

            // Alpha 0 with zero duration hides the final score instantly, so OnFadeInFinalScore
            // can fade it in later.
            FinalScoreText.CrossFadeAlpha(0, 0, true);
            FinalScoreText.text = GameStats.Instance.Score.Coins.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));

            ResetAnimations();

            NationContributionUi.Reset();
            // The panel stays in loading state until UpdateNationContribution supplies values and
            // calls Loaded.
            NationContributionUi.Loading();

            // First stage of the timer chain; OnStartAnimations runs after StartDelaySeconds.
            UpdateTimer(StartDelaySeconds, OnStartAnimations);
        }

        private void ShowAmbassadors()
        {
            AmbassadorSettings.Container.Show(GameStats.Instance.Ambassador);
            // The integer overload excludes the upper bound, so the index covers every entry of
            // AmbassadorTexts.
            var textIndex = UnityEngine.Random.Range(0, AmbassadorSettings.AmbassadorTexts.Length);
            AmbassadorSettings.Container.Text.text = Localization.GetInstance().Translate(AmbassadorSettings.AmbassadorTexts[textIndex]);
        }

        public void UpdateNationContribution(float nationPoints, float nationPercentage)
        {
            // "N03" gives three decimals with German separators, e.g. 1.5 shows as "x 1,500".
            NationContributionUi.ContributionPercentageText.text = "x " + nationPercentage.ToString("N03", CultureInfo.CreateSpecificCulture("de-DE"));
            NationContributionUi.ContributionValueText.text = nationPoints.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
            NationContributionUi.Loaded();
        }

        /// <summary>
        /// Stops the pending stage before creating the next, so the shared timer never has two
        /// stages waiting at once.
        /// </summary>
        private void UpdateTimer(float duration, TimerEventHandler handler)
        {
            if (timer != null)
            {
                timer.Stop();
            }

            timer = TimerFactory.Instance.CreateTimer(TimerType.Game, duration, handler, true);
        }

        private void EnableButtons(bool enable)
        {
            // The skip button is shown exactly when the other buttons are disabled.
            SkipButton.gameObject.SetActive(!enable);
            foreach (var button in Buttons)
            {
                button.interactable = enable;
            }
            if (enable)
            {
                // Sharing needs a login and a final score above zero; it is only re-evaluated when
                // buttons are enabled.
                ShareButton.interactable = IsLoggedIn && GameStats.Instance.Score.FinalScore > 0;
            }
            TutorialContinueButton.IsInteractable = enable;
        }

        public void SkipAnimations()
        {
            // Before the subscore ticker starts, or after the finale, a skip request does nothing.
            if (!_animationStarted)
            {
                return;
            }
            _animationStarted = false;
            // Cancels whatever stage is pending on the shared timer and the separate fade timer,
            // then shows the final score at full alpha immediately.
            timer.Reset();
            finalScoreFadeTimer.Stop();
            FinalScoreText.CrossFadeAlpha(1, 0, true);
            SkipScoreLineAnimations();
            SubscoreUi.SkipAnimations();
            // Passing false plays the ambassador animation at once instead of after its configured
            // delay.
            StartFinale(false);
            if (!IsTrainingsRun)
            {
                NationContributionUi.Play();
            }

            EnableButtons(true);
        }

        private void SkipScoreLineAnimations()
        {
            foreach (var line in ScoreLineAnimations)
            {
                line.Skip();
            }
        }

        private void OnStartAnimations(object data)
        {
            StartScoreLineAnimations();

            if (finalScoreFadeTimer != null)
            {
                finalScoreFadeTimer.Stop();
            }

            // Runs independently of the shared timer, so the final score fades in
            // FinalScoreFadeDelay after the score lines start, whatever stage is active.
            finalScoreFadeTimer = TimerFactory.Instance.CreateTimer(TimerType.Game, FinalScoreFadeDelay, OnFadeInFinalScore, true);
        }

        private void StartScoreLineAnimations()
        {
            // The next stage waits for the latest-ending line, e.g. delays 0, 0.3 and 0.6 with
            // 1-second clips give 1.6 seconds.
            var maxEnd = 0f;
            foreach (var line in ScoreLineAnimations)
            {
                var end = line.StartDelay + line.Duration;
                if (end > maxEnd)
                {
                    maxEnd = end;
                }
                line.Start(ScoreContentFadeDuration, ScoreBackgroundAnimationSpeed);
            }

            UpdateTimer(maxEnd, OnShowScoreTexts);
        }

        private void OnFadeInFinalScore(object data)
        {
            var alpha = 1f;
            FinalScoreText.CrossFadeAlpha(alpha, ScoreContentFadeDuration, true);
        }

        private void OnShowScoreTexts(object data)
        {
            SubscoreUi.StartAnimations(TickerDuration, OnSubscoreAnimationsFinished);
            // From here SkipAnimations is allowed to act.
            _animationStarted = true;
        }

        private void OnSubscoreAnimationsFinished()
        {
            StartFinale(true);
        }

        private void StartFinale(bool allowAmbassadorDelay)
        {
            PlayFinalScoreAnimations(allowAmbassadorDelay);
            EnableButtons(true);
        }

        private void ResetFinalScoreAnimations()
        {
            FinalScoreTextAnimation.Reset(FinalScoreTextAnimation.clip.name);
            foreach (var anim in FinalScoreDecoAnimations)
            {
                anim.Reset(anim.clip.name);
            }
            // Restores the text scale along with the animation resets, so a later Show starts from
            // normal size.
            FinalScoreText.transform.localScale = Vector3.one;
        }

        private void ResetAnimations()
        {
            ResetScoreLineAnimations();
            ResetFinalScoreAnimations();
            ResetAmbassadorAnimation();
        }

        private void ResetAmbassadorAnimation()
        {
            AmbassadorSettings.Container.Reset();
        }

        private void ResetScoreLineAnimations()
        {
            foreach (var sl in ScoreLineAnimations)
            {
                sl.Reset();
            }
        }

        private void PlayFinalScoreAnimations(bool delayAmbassador)
        {
            FinalScoreTextAnimation.PlayDefault();
            if (delayAmbassador)
            {
                // Uses the shared timer, so the ambassador appears AnimationDelay seconds after
                // the final score.
                UpdateTimer(AmbassadorSettings.AnimationDelay, OnStartAmbassadorAnimation);
            }
            else
            {
                PlayAmbassadorAnimation();
            }
            if (!IsTrainingsRun)
            {
                NationContributionUi.Play();
            }
            foreach (var anim in FinalScoreDecoAnimations)
            {
                anim.PlayDefault();
            }
            // Clears the flag so a late skip request does not replay the finale, then tells
            // listeners the final score is on screen.
            _animationStarted = false;
            Notify(new DelegateNotification(this, NoteTypes.FinalScoreShown));
        }

        private void PlayAmbassadorAnimation()
        {
            AmbassadorSettings.Container.PlayAnimation(AmbassadorSettings.AnimationSpeed, AmbassadorSettings.AlphaDuration);
        }

        private void OnStartAmbassadorAnimation(ITimer delayTimer)
        {
            PlayAmbassadorAnimation();
        }

        public void Continue()
        {
            // Notifies a retry before closing the window.
            Notify(new DelegateNotification(this, NoteTypes.GameRetry));
            OnExecuteRoute(RouteTypes.Close);
        }

        public void BackToLobby()
        {
            // Both events are null-checked, so the buttons do nothing when no listener is
            // attached.
            if (Cancel != null)
            {
                Cancel();
            }
        }

        public void OnEndTutorial()
        {
            if (EndTutorial != null)
            {
                EndTutorial();
            }
        }

        public void FeedShare()
        {
            Context.GetProxy<FacebookApiProxy>().FeedShare(GameStats.Instance.Score.FinalScore);
        }

        /// <summary>
        /// Groups the ambassador settings so they appear as one nested block in the inspector.
        /// </summary>
        [Serializable]
        public class AmbassadorGameEndSettings
        {
            public AmbassadorGameEndUi Container;
            public float AnimationDelay;
            public float AnimationSpeed;
            public float AlphaDuration;
            public string[] AmbassadorTexts;
        }
    }
}
