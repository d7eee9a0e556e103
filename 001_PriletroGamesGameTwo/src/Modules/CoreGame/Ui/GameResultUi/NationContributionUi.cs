/*
 * Drives the nation contribution panel of the results screen through its states: loading, not
 * logged in, loaded and limit reached. Each state toggles the loading and not-logged-in containers
 * and tints all contribution graphics with either the available or the unavailable color.
 * Initialize captures the flag sprite set in the scene before calling Reset, which puts that
 * sprite back, shows the loading container, hides the limit text and replaces both values with
 * placeholder dashes. LoggedIn swaps in the player's nation flag, and Play and SkipAnimations run
 * or finish the panel's animation.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.GameResultUi
{
    public class NationContributionUi : BaseUi
    {
        public Animation Animation;
        public MaskableGraphic[] NationContributionGraphics;
        public GameObject NotLoggedInContainer;
        public GameObject LoadingContainer;
        public Image NationFlag;
        public Text LimitReachedText;
        public Text ContributionLimitText;
        public Text ContributionPercentageText;
        public Text ContributionValueText;
        public Color ContributionAvailableColor = Color.white;
        public Color ContributionUnavailableColor = Color.gray;

        private Sprite initialNationSprite;
        /// <summary>
        /// Shown in place of the percentage and value whenever no contribution numbers apply.
        /// </summary>
        private string unavailableValuesText = "----";

        public bool IsLoggedIn { get; set; }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
                return;

            base.Initialize(context);
            // Captured before Reset runs, because Reset writes this sprite back over any nation
            // flag set later.
            initialNationSprite = NationFlag.sprite;
            Reset();
        }

        public void LoggedIn(Sprite nationSprite)
        {
            NotLoggedInContainer.gameObject.SetActive(false);
            NationFlag.sprite = nationSprite;
        }

        public void NotLoggedIn()
        {
            NotLoggedInContainer.gameObject.SetActive(true);
            LimitReachedText.gameObject.SetActive(false);
            LoadingContainer.gameObject.SetActive(false);
            ColorContributionGraphics(ContributionUnavailableColor);
        }

        public void Loading()
        {
            LoadingContainer.gameObject.SetActive(true);
            NotLoggedInContainer.gameObject.SetActive(false);
            ColorContributionGraphics(ContributionUnavailableColor);
        }

        public void LimitReached(bool limitReached, int maxContribution)
        {
            LimitReachedText.gameObject.SetActive(limitReached);
            // The translated text gets its placeholder replaced by the limit, e.g. 500 fills in
            // "500".
            ContributionLimitText.text = Localization.GetInstance().Translate("gameResult.limitReached", new Dictionary<string, string>
            {{"{contributionLimit}", maxContribution.ToString()}});
            // When the limit is hit, the numbers are cleared to dashes and greyed out; otherwise
            // the current values and colors stay.
            if (limitReached)
            {
                ResetText();
                ColorContributionGraphics(ContributionUnavailableColor);
            }
        }

        public void Loaded()
        {
            LoadingContainer.gameObject.SetActive(false);
            NotLoggedInContainer.gameObject.SetActive(false);
            ColorContributionGraphics(ContributionAvailableColor);
        }

        public void ColorContributionGraphics(Color c)
        {
            foreach (var m in NationContributionGraphics)
            {
                m.color = c;
            }
        }

        public void Reset()
        {
            NationFlag.sprite = initialNationSprite;
            Animation.Reset(Animation.clip.name);
            NotLoggedInContainer.gameObject.SetActive(false);
            LimitReachedText.gameObject.SetActive(false);
            // Reset leaves the panel in the loading state rather than empty.
            LoadingContainer.gameObject.SetActive(true);
            ResetText();
            ColorContributionGraphics(ContributionUnavailableColor);
        }

        private void ResetText()
        {
            ContributionPercentageText.text = unavailableValuesText;
            ContributionValueText.text = unavailableValuesText;
        }

        public void Play()
        {
            Animation.PlayDefault();
        }

        public void SkipAnimations()
        {
            // Jumps the animation to its final frame instead of playing it.
            Animation.SetToEnd(Animation.clip.name);
        }
    }
}
