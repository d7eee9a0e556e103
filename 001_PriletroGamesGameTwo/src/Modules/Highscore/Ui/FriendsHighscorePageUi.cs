/*
 * Page that shows the friends highscore list together with a status message. On Initialize it
 * subscribes to HighscoreDataModel changes, then binds that model to the list and initializes the
 * list. Each change refreshes the list and shows either the no-entries message or the list.
 * Loading clears the list and shows the loading message.
 */
using System;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Data;
using Tordedex.Oase.Unity.Extensions;
using Priletro.Games.GameTwo.Modules.Highscore.Ui;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
	public class FriendsHighscorePageUi : PageUi
	{
		public Text MessageText;

		public FriendsHighscoreListUi HighscoreListUi;

		/// <summary>
		/// Must be set before Initialize, because InitializeList subscribes to its ModelChanged
		/// event.
		/// </summary>
		public HighscoresDataModel HighscoreDataModel { get; set; }

		public override void Initialize(Shared.MainContext context)
		{
			if (IsInitialized)
				return;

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
			                                   		            		HighscoreListUi.UpdateUi();

																		// Zero scores show the no-entries message; any score
																		// hides the message so the list is visible.
																		if (evt.Model.Scores.Count <= 0)
																		{
																			NoEntries();
																		}
																		else
																		{
																			ShowList();
																		}
			                                   		            	});
			                                   	};
			HighscoreListUi.DataProvider = HighscoreDataModel;
			HighscoreListUi.Initialize(Context);
		}
	}
}
