/*
 * Drives the highscore window: a selection page with buttons for personal, friends and nation
 * lists, plus an animated top-nations teaser. Initialize maps each HighscorePages value to its
 * page, wires the buttons, hands each page its data model before initializing it, and redraws the
 * teaser whenever the nation model changes. The button handlers skip the teaser animation, mostly
 * raise a public event so outside code can load data, and switch pages through ShowPage, which
 * keeps one page active in _activePageUi. Back and Hide both lead back to the selection page.
 */
using System;
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class HighscoreSelectionUi : WindowUi
    {
        public TopNationsUi TopNationsUi;
        public Button BackButton;
        public Button NationHighscoreButton;
        public Button PersonalHighscoreButton;
        public Button FriendsHighscoreButton;

        public Button DailyHighscoreButton;

        public PageUi SelectionPageUi;
        public PersonalHighscorePageUi PersonalHighscorePageUi;
        public FriendsHighscorePageUi FriendsHighscorePageUi;
        public NationHighscorePageUi NationsHighscorePageUi;

        /// <summary>
        /// The page currently shown; it starts as SelectionPageUi and is only changed by ShowPage,
        /// which hides the old page before showing the new one.
        /// </summary>
        private PageUi _activePageUi;

        public HighscoresDataModel PersonalHighscoreDataModel;
        public HighscoresDataModel FriendsHighscoreDataModel;
        public HighscoresNationDataModel NationsHighscoreDataModel;

        /// <summary>
        /// Filled once in Initialize; ShowPage indexes it directly, so calling ShowPage before
        /// Initialize throws KeyNotFoundException.
        /// </summary>
        private Dictionary<HighscorePages, PageUi> _pages = new Dictionary<HighscorePages, PageUi>();

        public event Action<Int64, Int32, Ambassador> ReplaySeedClicked;
        public event Action PersonalHighscoreClicked;
        public event Action FriendsHighscoreClicked;
        public event Action NationsHighscoreClicked;
        public event Action FacebookLoginClicked;

        public Boolean FacebookLoggedIn => Context.GetProxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn;

        public override void Initialize(MainContext context)
        {
            // Without this guard a second call would add duplicate dictionary keys and throw, and
            // would subscribe every handler twice.
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            _pages.Add(HighscorePages.SelectionPage, SelectionPageUi);
            _pages.Add(HighscorePages.PersonalPage, PersonalHighscorePageUi);
            _pages.Add(HighscorePages.FriendsPage, FriendsHighscorePageUi);
            _pages.Add(HighscorePages.NationPage, NationsHighscorePageUi);

            _activePageUi = SelectionPageUi;

            InitializeButtons();
            InitializePages();

            TopNationsUi.Initialize(context);

            // Each change of the nation model redraws the teaser through Synchronize, so the
            // teaser follows the latest ItemDataList.
            NationsHighscoreDataModel.ModelChanged += (sender, evt) =>
            {
                Synchronize(
                    () =>
                    {
                        UpdateTopNationsUi();
                    }
                );
            };
        }

        public override void Hide()
        {
            base.Hide();

            // Resetting here means that when the window opens again the teaser starts hidden and
            // the selection page is active, not the last visited list.
            TopNationsUi.Reset();
            ShowPage(HighscorePages.SelectionPage);
        }

        private void UpdateTopNationsUi()
        {
            // Fills every teaser slot; slots beyond the available nations get null, which
            // SetTopNation turns into default values. With 3 slots and 2 nations, slot 2 shows
            // DefaultSprite and DefaultScoreText.
            for (var i = 0; i < TopNationsUi.ElementsUi.Length; ++i)
            {
                HighscoreNationDataModel dataModel = null;
                if (i < NationsHighscoreDataModel.ItemDataList.Count)
                {
                    dataModel = NationsHighscoreDataModel.ItemDataList[i];
                }

                TopNationsUi.SetTopNation(i, dataModel);
            }

            TopNationsUi.Show();
        }

        public void OnHardBackButtonClicked()
        {
            BackButtonClicked();
        }

        private void InitializePages()
        {
            PersonalHighscorePageUi.HighscoreListUi.ReplaySeedClicked += OnReplaySeedClicked;
            // The data model must be set before Initialize, because the page's InitializeList
            // subscribes to HighscoreDataModel.ModelChanged and would hit a null model otherwise.
            PersonalHighscorePageUi.HighscoreDataModel = PersonalHighscoreDataModel;
            PersonalHighscorePageUi.Initialize(Context);

            FriendsHighscorePageUi.HighscoreListUi.ReplaySeedClicked += OnReplaySeedClicked;
            FriendsHighscorePageUi.HighscoreDataModel = FriendsHighscoreDataModel;
            FriendsHighscorePageUi.Initialize(Context);

            // The nation page gets no ReplaySeedClicked hookup; instead its login button forwards
            // to FacebookLoginClicked.
            NationsHighscorePageUi.HighscoreDataModel = NationsHighscoreDataModel;
            NationsHighscorePageUi.FacebookLoginUiButton.onClick.AddListener(OnFacebookLoginClicked);
            NationsHighscorePageUi.Initialize(Context);
        }

        private void InitializeButtons()
        {
            BackButton.onClick.AddListener(BackButtonClicked);
            PersonalHighscoreButton.onClick.AddListener(ButtonPersonalHighscoreClicked);
            FriendsHighscoreButton.onClick.AddListener(ButtonFriendsHighscoreClicked);
            NationHighscoreButton.onClick.AddListener(ButtonNationsHighscoreClicked);
        }

        void Reset()
        {
            if (_activePageUi != SelectionPageUi)
            {
                ShowPage(HighscorePages.SelectionPage);
            }
        }

        private void BackButtonClicked()
        {
            // On the selection page Back leaves the window through the Back route; on any list
            // page it returns to the selection page instead.
            if (_activePageUi == SelectionPageUi)
            {
                OnExecuteRoute(RouteTypes.Back);
            }
            else
            {
                ShowPage(HighscorePages.SelectionPage);
            }
        }

        private void ButtonPersonalHighscoreClicked()
        {
            // Skip jumps the teaser to its end state so no animation keeps running behind the list
            // page.
            TopNationsUi.Skip();
            OnPersonalHighscoreClicked();

            // Loading clears the list and shows the loading message before the page appears; the
            // data arrives later through the model's ModelChanged.
            PersonalHighscorePageUi.Loading();
            ShowPage(HighscorePages.PersonalPage);
        }

        private void ButtonFriendsHighscoreClicked()
        {
            TopNationsUi.Skip();
            // Without a Facebook login the click routes to the Social screen and returns before
            // the event fires or the page changes.
            if (!FacebookLoggedIn)
            {
                UiOnExecuteRoute(this, RouteTypes.Social);
                return;
            }
            OnFriendsHighscoreClicked();

            FriendsHighscorePageUi.Loading();
            ShowPage(HighscorePages.FriendsPage);
        }

        private void ButtonNationsHighscoreClicked()
        {
            TopNationsUi.Skip();
            OnNationsHighscoreClicked();

            ShowPage(HighscorePages.NationPage);
        }

        private void ShowPage(HighscorePages page)
        {
            var page2Show = _pages[page];

            if (_activePageUi == page2Show)
            {
                return;
            }

            _activePageUi.Hide();
            _activePageUi = page2Show;
            _activePageUi.Show();
        }

        #region Callbacks

        private void OnReplaySeedClicked(Int64 seed, Int32 moduleRange, Ambassador ambassador)
        {
            ReplaySeedClicked?.Invoke(seed, moduleRange, ambassador);
            // After forwarding a replay request the window falls back to the selection page.
            Reset();
        }

        private void OnPersonalHighscoreClicked()
        {
            PersonalHighscoreClicked?.Invoke();
        }

        private void OnFriendsHighscoreClicked()
        {
            FriendsHighscoreClicked?.Invoke();
        }

        private void OnNationsHighscoreClicked()
        {
            NationsHighscoreClicked?.Invoke();
        }

        private void OnFacebookLoginClicked()
        {
            FacebookLoginClicked?.Invoke();
        }

        #endregion
    }
}
