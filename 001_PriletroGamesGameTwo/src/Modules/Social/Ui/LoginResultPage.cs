/*
 * Shows the outcome of a Facebook login attempt: a waiting overlay with a spinner and translated
 * status text, plus the profile name, picture and nation image. Initialize saves the sprites
 * already on the profile images as defaults. ResetUi later restores those sprites, empties the
 * name and brings back a fresh loading overlay. FacebookFailed and FacebookCanceled keep the
 * overlay up, stop the spinner and show a message, while FacebookSuccesseded hides the overlay.
 * The overlay's button raises ConfirmClicked and then resets the page; a separate button raises
 * PlayWithFacebookClicked.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
    public class LoginResultPage : AbstractLoginPage
    {
        public Button PlayWithFacebookButton;
        public Button WaitingOverlayCancelButton;
        public RectTransform WaitingOverlay;
        public Text WaitingOverlayInfoText;
        public GameObject WaitingLoadingSpinnerUi;
        public Text ProfileName;
        public Image ProfileImage;
        public Image ProfileNationImage;
        private Sprite DefaultProfileSprite;
        private Sprite DefaultProfileNationSprite;

        public LoginResultPage()
        {
        }

        public event Action PlayWithFacebookClicked;
        public event Action ConfirmClicked;

        protected override void Awake()
        {
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) return;
            base.Initialize(context);

            // Captures the sprites assigned before initialization as defaults; this must run
            // before any profile picture is set, or ResetUi would restore that picture instead.
            DefaultProfileSprite = ProfileImage.sprite;
            DefaultProfileNationSprite = ProfileNationImage.sprite;

            // Login Result page buttons
            WaitingOverlayCancelButton.onClick.AddListener(WaitingOverlayConfirmClickedHandler);
            PlayWithFacebookButton.onClick.AddListener(() => { OnUiAction(PlayWithFacebookClicked); });
            WaitingOverlayCancelButton.interactable = true;
        }

        // ---------------------------------------------------------------------------

        private void WaitingOverlayConfirmClickedHandler()
        {
            // ConfirmClicked fires before the reset, so handlers see the page as it was.
            OnUiAction(ConfirmClicked);
            ResetUi();
        }

        public override void ResetUi()
        {
            ResetWaitingOverlay();

            ProfileName.text = string.Empty;
            ProfileImage.sprite = DefaultProfileSprite;
            ProfileNationImage.sprite = DefaultProfileNationSprite;
        }

        private void ResetWaitingOverlay()
        {
            // The overlay is turned back on with loading text and a running spinner, ready for the
            // next attempt.
            WaitingOverlay.gameObject.SetActive(true);
            WaitingOverlayInfoText.text = this.Translate("global.desc.loading");
            WaitingLoadingSpinnerUi.SetActive(true);
            WaitingOverlayCancelButton.interactable = true;
        }

        // ---------------------------------------------------------------------------

        public void FacebookFailed()
        {
            WaitingOverlayInfoText.text = this.Translate("error.noFacebookConnection.text");
            WaitingLoadingSpinnerUi.SetActive(false);
            WaitingOverlayCancelButton.interactable = true;
        }

        public void FacebookSuccesseded()
        {
            // Unlike the failure and cancel paths, success hides the overlay and leaves the
            // spinner as it is.
            WaitingOverlay.gameObject.SetActive(false);
            WaitingOverlayInfoText.text = this.Translate("facebook.login.success.message");
            WaitingOverlayCancelButton.interactable = true;
        }

        public void FacebookCanceled()
        {
            WaitingOverlayInfoText.text = this.Translate("facebook.login.canceled.message");
            WaitingLoadingSpinnerUi.SetActive(false);
            WaitingOverlayCancelButton.interactable = true;
        }
    }
}
