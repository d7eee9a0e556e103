/*
 * Shows the nation highscore page: a message line for loading or empty results, the nation list,
 * and a header holding either a Facebook login button or the player's own nation contribution.
 * InitializeList starts in the loading state and reacts to each model change by showing the empty
 * message or the list. A Facebook login triggers a new nation highscore load and a header refresh.
 */
using System;
using System.Globalization;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class NationHighscorePageUi : PageUi
    {
        public Text MessageText;
        public GameObject PersonalContributionContainer;
        public Text PersonalContributionText;
        public Image PersonalContributionImage;
        public Text PersonalContributionPercentageText;
        public NationHighscoreListUi HighscoreListUi;
        public Button FacebookLoginUiButton;
        public HighscoresNationDataModel HighscoreDataModel { get; set; }

        public Boolean IsLoggedInToFacebook => Context.GetProxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn;

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);
            InitializeList();

            // A login changes which header applies and which nation rows count as the player's, so
            // the nation highscore is requested again and the header is redrawn.
            Context.GetProxy<FacebookApiProxy>().LoggedIn += () =>
            {
                Synchronize(() =>
                {
                    Context.GetProxy<BackendProxy>().LoadNationHighscore();
                    UpdateListHeader();
                }
                );
            };

            FacebookLoginUiButton.gameObject.SetActive(!IsLoggedInToFacebook);
        }

        private void UpdateListHeader()
        {
            FacebookLoginUiButton.gameObject.SetActive(!IsLoggedInToFacebook);
            PersonalContributionContainer.SetActive(IsLoggedInToFacebook);
        }

        public void NoEntries()
        {
            PersonalContributionContainer.SetActive(false);
            MessageText.text = this.Translate("highscore.noentries.message");
            MessageText.gameObject.SetActive(true);
        }

        public void Loading()
        {
            PersonalContributionContainer.SetActive(false);
            HighscoreListUi.ClearUi();
            MessageText.text = this.Translate("highscore.loading.message");
            MessageText.gameObject.SetActive(true);
        }

        public void ShowList()
        {
            // Clearing before UpdateUi rebuilds the list from scratch on each model change.
            UpdateListHeader();

            HighscoreListUi.ClearUi();
            HighscoreListUi.UpdateUi();

            // The flag and the profile image need a logged-in profile; the contribution text is
            // set either way, though its container stays hidden while logged out.
            if (IsLoggedInToFacebook)
            {
                PersonalContributionImage.sprite = MainCanvas.GetNationFlagSprite(HighscoreDataModel.Nation);
                Context.GetProxy<FacebookApiProxy>().LoadProfileImage();
            }

            PersonalContributionText.text = HighscoreDataModel.Contribution.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
            PersonalContributionPercentageText.gameObject.SetActive(false);

            MessageText.gameObject.SetActive(false);
        }

        private void InitializeList()
        {
            Loading();

            HighscoreDataModel.ModelChanged += (sender, evt) =>
            {
                Synchronize(() =>
                    {
                        // A count of zero or less shows the no-entries message; otherwise the
                        // header and the list are rebuilt.
                        if (evt.Model.Scores.Count <= 0)
                        {
                            NoEntries();
                        }
                        else
                        {
                            ShowList();
                        }
                    }
                );
            };

            // The provider is assigned before the list's Initialize so the list has its data
            // source from the start.
            HighscoreListUi.DataProvider = HighscoreDataModel;
            HighscoreListUi.Initialize(Context);
        }
    }
}
