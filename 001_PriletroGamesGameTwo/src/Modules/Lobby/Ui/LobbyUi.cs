/*
 * Unity window for the lobby screen. It wires the platform-specific link buttons, the routable
 * child buttons, the quit button and three mutually exclusive audio buttons. Button clicks become
 * QuitApplicationClicked and ToggleSoundClicked events, which the mediator handles. Show and Hide
 * also fade a full-screen world overlay over half the length of the window animation.
 * SettingsModel must be assigned before Initialize, because UpdateSettingsUi reads it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tordedex.Library.Data;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Utils;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Modules.Lobby.Data;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;

namespace Priletro.Games.GameTwo.Modules.Lobby.Ui
{
    public class LobbyUi : WindowUi
    {
        /// <summary>
        /// Assigned by LobbyMediator before Initialize. It is read on every settings redraw, so a
        /// null value fails there.
        /// </summary>
        public SettingsViewModel SettingsModel;

        //COMPONENTS
        public Image WorldOverlay;
        public SceneLoaderUi GameLoaderUi;

        public VerticalLayoutGroup ButtonContainer;
        public Button QuitButton;
        public Button DalvanoButton;
        public Button LandingpageButton;
        public Button AudioOnButton;
        public Button MusicOffButton;
        public Button AudioOffButton;
        public Toggle SoundToggle;

        //EVENTHANDLERS
        public event Action<AudioSettingsType> ToggleSoundClicked;
        public event Action QuitApplicationClicked;

        //VIEWMODEL
        LobbyViewModel _viewModel;
        public LobbyViewModel ViewModel
        {
            set
            {
                // Only the first non-null assignment is kept, and later values are ignored while
                // one is set.
                if (null == ViewModel && null != value && value != _viewModel)
                {
                    _viewModel = value;
                }
            }
            get
            {
                return _viewModel;
            }
        }

        public LobbyUi()
        {
        }

        public override void Initialize(MainContext context)
        {
            // Repeated Initialize calls are ignored, which keeps listeners from being added twice.
            if (IsInitialized) return;
            base.Initialize(context);

            InitializeButtons();

            UpdateSettingsUi();
        }

        // PUBLIC METHODS -------------------------------------------------------------
        public override void Show()
        {
            base.Show();
            // The overlay fade takes half the window animation, e.g. a 1 s show animation gives a
            // 0.5 s fade.
            float worldTime = _animation[ShowUiAnimation].length / 2;
            ShowWorld(worldTime);
        }

        public override void Hide()
        {
            base.Hide();
            float worldTime = _animation[HideUiAnimation].length / 2;
            HideWorld(worldTime);
        }

        public void OpenDalvano()
        {
            // Application.OpenURL hands the address to the platform, usually the system browser.
            Application.OpenURL("http://sponsor.example");
        }

        public void OpenLandingpage()
        {
            Application.OpenURL("http://landingpage.example/");
        }

        // PRIVATE METHODS ------------------------------------------------------------
        private void ShowWorld(float duration)
        {
            // Snaps the overlay to fully opaque at once, then fades it to transparent. The final
            // true makes the fade ignore time scale.
            WorldOverlay.CrossFadeAlpha(1, 0, false);
            WorldOverlay.CrossFadeAlpha(0, duration, true);
        }

        private void HideWorld(float duration)
        {
            // Reverse of ShowWorld: it starts transparent and fades to opaque, covering the world
            // while the window hides.
            WorldOverlay.CrossFadeAlpha(0, 0, false);
            WorldOverlay.CrossFadeAlpha(1, duration, true);
        }

        private void InitializeButtons()
        {
            //Check some button availability on certain platforms
            DalvanoButton.onClick.AddListener(OpenDalvano);
            LandingpageButton.onClick.AddListener(OpenLandingpage);
            // Each link button is visible on one platform only: the first on iOS, the landing page
            // on Android.
            DalvanoButton.gameObject.SetActive(MainComponent.IsIos());
            LandingpageButton.gameObject.SetActive(MainComponent.IsAndroid());


            //initialize buttons
            for (int i = 0; i < ButtonContainer.transform.childCount; i++)
            {
                // Children without a RoutableButtonUi are skipped. Each routable one forwards its
                // route requests to UiOnExecuteRoute.
                var button = ButtonContainer.transform.GetChild(i).GetComponent<RoutableButtonUi>();
                if (null == button) continue;

                button.ExecuteRoute += UiOnExecuteRoute;
                button.Initialize(Context);
            }

            // Quit goes through OnUiAction, which does nothing when no one subscribes.
            QuitButton.onClick.AddListener(() => { OnUiAction(QuitApplicationClicked, null); });
            // These lambdas invoke ToggleSoundClicked directly, so a subscriber (LobbyMediator)
            // must be attached before a click. Each button passes the setting it stands for.
            AudioOnButton.onClick.AddListener(() => { ToggleSoundClicked(AudioSettingsType.MusicAndSounds); });
            MusicOffButton.onClick.AddListener(() => { ToggleSoundClicked(AudioSettingsType.Sounds); });
            AudioOffButton.onClick.AddListener(() => { ToggleSoundClicked(AudioSettingsType.None); });
        }

        public void UpdateSettingsUi()
        {
            // Exactly one audio button is shown. MusicAndSounds and None have their own buttons,
            // and any other value shows MusicOffButton.
            if (SettingsModel.AudioType == AudioSettingsType.MusicAndSounds)
            {
                EnableButton(true, AudioOnButton);
                EnableButton(false, AudioOffButton);
                EnableButton(false, MusicOffButton);
            }
            else if (SettingsModel.AudioType == AudioSettingsType.None)
            {
                EnableButton(true, AudioOffButton);
                EnableButton(false, AudioOnButton);
                EnableButton(false, MusicOffButton);
            }
            else
            {
                EnableButton(true, MusicOffButton);
                EnableButton(false, AudioOffButton);
                EnableButton(false, AudioOnButton);
            }
        }

        private void EnableButton(bool enable, Button button)
        {
            // Both hides the button and disables it, so a hidden button cannot take clicks.
            button.gameObject.SetActive(enable);
            button.interactable = enable;
        }

        //EVENTS ---------------------------------------------------------------------
        protected void OnUiAction(Delegate action, params object[] eventParams)
        {
            // DynamicInvoke matches eventParams to the delegate's parameters at run time. For the
            // parameterless quit event, null stands for no arguments.
            if (null != action) action.DynamicInvoke(eventParams);
        }

        //EVENTHANDLERS --------------------------------------------------------------
        void SettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Logs at error level, then redraws the audio buttons from SettingsModel.
            Debug.LogError("Setting changed");
            UpdateSettingsUi();
        }
    }
}
