/*
 * Drives a login screen where the player must pick a nation from a grid of buttons before the
 * login button becomes usable, or can continue without Facebook instead. Initialize wires a click
 * listener to every Button child of the grid and to the two action buttons. Picking a nation
 * records the button's GameObject name, hides the picker and overlay, and places a copy of the
 * button's first child image on the nation selection button. The chosen name is exposed through
 * SelectedNation and NationSelected. Each action button raises its event first, and then ResetUi
 * clears the selection and disables login again.
 */
using System;
using Priletro.Games.GameTwo.Modules.Social.Data;
using Priletro.Games.GameTwo.Shared;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
    public class LoginPage : AbstractLoginPage
    {
        public Button LoginButton;
        public Text LoginButtonText;
        public Color LoginTextEnabledColor;
        public Color LoginTextDisabledColor;

        public Button PlayWithoutFacebookButton;
        public Image DisabledOverlayImage;
        public Image FlagIconImage;

        public Button NationSelectionButton;
        public GameObject NationSelection;
        public GridLayoutGroup NationButtons;
        /// <summary>
        /// Name of the last picked nation button's GameObject; ResetUi sets it back to an empty
        /// string.
        /// </summary>
        private string _selectedNationName;
        /// <summary>
        /// Clone shown on NationSelectionButton for the current pick; the previous clone is
        /// destroyed before a new one is made, so only one is kept.
        /// </summary>
        private RectTransform _selectedNationImage;

        public LoginPage()
        {
        }

        public event Action<string> NationSelected;
        public event Action LoginClicked;
        public event Action PlayWithoutFacebookClicked;

        // ---------------------------------------------------------------------------

        public string SelectedNation { get { return _selectedNationName; } }

        // ---------------------------------------------------------------------------

        protected override void Awake()
        {
        }

        public override void Initialize(MainContext context)
        {
            // Returns early when already initialized, skipping base setup and listener
            // registration.
            if (IsInitialized) return;
            base.Initialize(context);

            InitializeButtons();
        }

        public override void ResetUi()
        {
            // Returns the page to its starting state: picker closed, flag and overlay shown, no
            // nation chosen and login disabled.
            NationSelection.SetActive(false);
            FlagIconImage.gameObject.SetActive(true);
            DisabledOverlayImage.gameObject.SetActive(true);
            _selectedNationName = String.Empty;
            EnableLoginButton(false);

            if (null != _selectedNationImage)
            {
                Destroy(_selectedNationImage.gameObject);
            }
        }

        // ---------------------------------------------------------------------------

        private void EnableLoginButton(bool enable)
        {
            LoginButton.interactable = enable;
            LoginButtonText.color = enable ? LoginTextEnabledColor : LoginTextDisabledColor;
        }

        private void NationSelectedHandler(Button nationButton)
        {
            NationSelection.SetActive(false);
            FlagIconImage.gameObject.SetActive(false);
            DisabledOverlayImage.gameObject.SetActive(false);

            // The nation is identified by the button's GameObject name, so renaming a button in
            // the scene changes the value sent to NationSelected.
            _selectedNationName = nationButton.gameObject.name;
            EnableLoginButton(true);

            if (null != _selectedNationImage)
            {
                Destroy(_selectedNationImage.gameObject);
            }
            // Copies the button's first child as the flag; pivot (0,1) places its top-left corner
            // at (40,-20) from the anchor, and SetAsLastSibling draws it above the button's other
            // children.
            _selectedNationImage = Instantiate(nationButton.transform.GetChild(0)) as RectTransform;
            _selectedNationImage.SetParent(NationSelectionButton.transform, false);
            _selectedNationImage.pivot = new Vector2(0, 1);
            _selectedNationImage.anchoredPosition = new Vector2(40, -20);
            _selectedNationImage.SetAsLastSibling();

            OnUiAction(NationSelected, _selectedNationName);
        }

        // ---------------------------------------------------------------------------

        private void InitializeButtons()
        {
            for (int i = 0; i < NationButtons.transform.childCount; i++)
            {
                Button btn = NationButtons.transform.GetChild(i).GetComponent<Button>();
                if (null == btn) continue;

                // btn is declared inside the loop, so each lambda captures its own button rather
                // than the last one.
                btn.onClick.AddListener(() => { NationSelectedHandler(btn); });
            }

            EnableLoginButton(false);
            LoginButton.onClick.AddListener(LoginClickHandler);
            PlayWithoutFacebookButton.onClick.AddListener(PlayWithoutFacebookClickedHandler);
        }

        private void LoginClickHandler()
        {
            // The event is raised before ResetUi, so handlers can still read SelectedNation;
            // afterwards it is empty.
            OnUiAction(LoginClicked);
            ResetUi();
        }

        private void PlayWithoutFacebookClickedHandler()
        {
            OnUiAction(PlayWithoutFacebookClicked);
            ResetUi();
        }
    }
}
