/*
 * Shows the personal highscore page: a message for loading or empty results above the list of
 * personal scores. On each model change the list is redrawn, and the message is shown or hidden by
 * the score count.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class PersonalHighscorePageUi : PageUi
    {
        public Text MessageText;
        public PersonalHighscoreListUi HighscoreListUi;

        public HighscoresDataModel HighscoreDataModel { get; set; }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);
            InitializeList();
        }

        public void NoEntries()
        {
            MessageText.text = this.Translate("highscore.noentries.message");
            MessageText.gameObject.SetActive(true);
        }

        public void Loading()
        {
            // Clearing first keeps rows from a previous load from showing under the loading
            // message.
            HighscoreListUi.ClearUi();
            MessageText.text = this.Translate("highscore.loading.message");
            MessageText.gameObject.SetActive(true);
        }

        public void ShowList()
        {
            MessageText.gameObject.SetActive(false);
        }

        private void InitializeList()
        {
            HighscoreDataModel.ModelChanged += (sender, evt) =>
            {
                Synchronize(() =>
                    {
                        // Unlike the nation page, the list is redrawn on every change without
                        // ClearUi and before the count check.
                        HighscoreListUi.UpdateUi();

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

            // This page does not enter Loading itself; HighscoreSelectionUi calls Loading before
            // showing it.
            HighscoreListUi.DataProvider = HighscoreDataModel;
            HighscoreListUi.Initialize(Context);
        }
    }
}
