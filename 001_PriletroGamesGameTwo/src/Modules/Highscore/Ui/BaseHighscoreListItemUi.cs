/*
 * Shared row for highscore lists. It alternates the background colour, shows the 1-based position
 * and the score with German digit grouping, and raises ReplaySeedClicked with the entry's seed for
 * the replay buttons of subclasses.
 */
using System;
using System.Globalization;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
	public abstract class BaseHighscoreListItemUi : ListItemUi<HighscoreDataModel>
	{
		public Color LightGrey;

		public Color DarkGrey;

		public Image BackgroundImage;

		public Text PositionText;

		public Text ScoreText;

		public event Action<long> ReplaySeedClicked;

		protected override void Awake()
		{
		}

		public override void UpdateUi()
		{
			base.UpdateUi();

			if ((Index + 1)%2 == 0)
			{
				BackgroundImage.color = LightGrey;
			}
			else
			{
				BackgroundImage.color = DarkGrey;
			}

			PositionText.text = (Index + 1).ToString();
			// de-DE groups thousands with dots, so a score of 1234567 reads 1.234.567.
			ScoreText.text = Data.Score.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
		}

		protected void ButtonReplaySeedClicked()
		{
			var handler = ReplaySeedClicked;
			if (handler != null) handler(Data.Seed);
		}
	}
}
