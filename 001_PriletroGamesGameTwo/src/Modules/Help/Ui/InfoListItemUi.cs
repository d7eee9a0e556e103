/*
 * Shows one help entry as a list row: it fills the title and description with translated text,
 * sets the picture, and tints the background so that rows alternate in colour.
 */
using System.ComponentModel;
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Help.Ui
{
	public class InfoListItemUi : ListItemUi<InfoItemData>
	{
		public Image BackgroundImage;

		public Color LightGrey;

		public Color DarkGrey;

		public Text Title;

		public Text Description;

		public Image Image;

		public override void Initialize(Shared.MainContext context)
		{
			if (IsInitialized)
				return;

			base.Initialize(context);

			UpdateUi();
		}

		private void Start()
		{
			UpdateUi();
		}

		public override void UpdateUi()
		{
			base.UpdateUi();

			Title.text = this.Translate(Data.Title);
			Description.text = this.Translate(Data.Description);
			Image.sprite = Data.Image;

			// Rows alternate by position. Index 0 gives 1, which is odd, so the first row is
			// DarkGrey; index 1 gives 2, so the second row is LightGrey.
			if ((Index + 1)%2 == 0)
			{
				BackgroundImage.color = LightGrey;
			}
			else
			{
				BackgroundImage.color = DarkGrey;
			}
		}
	}
}
