/*
 * Renders one FAQ row based on its Index. It shows the translated title and description,
 * alternates the background shade, and picks one of several layouts and a single ambassador.
 * Layout is recomputed on each access, so every update step uses the same layout only while Index
 * stays unchanged.
 */
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Help.Ui
{
	public class FaqListItemUi : ListItemUi<FaqItemData>
	{
		public Image BackgroundImage;

		public Color LightGrey;
		public Color DarkGrey;

		public Text Title;
		public FaqItemContent[] Layouts;

		private Text Description
		{
			get { return Layout.Description; }
		}

		private FaqItemContent Layout
		{
			get
			{
				// Shifted by one: with three layouts, Index 0 uses layout 1 and Index 2 uses
				// layout 0.
				int idx = (Index + 1) % Layouts.Length;
				return Layouts[idx];
			}
		}

		#region Methods declaration

		#region Class implement

		public override void Initialize(MainContext context)
		{
			if (IsInitialized)
			{
				return;
			}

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

			UpdateText();
			UpdateBackgroundColor();
			UpdateLayout();
			UpdateAmbassador();
		}

		private void UpdateText()
		{
			Title.text = this.Translate(Data.Title);
			Description.text = this.Translate(Data.Description);
		}

		private void UpdateBackgroundColor()
		{
			// Index 1, 3 and 5 get light grey, while Index 0, 2 and 4 get dark grey.
			if ((Index + 1) % 2 == 0)
			{
				BackgroundImage.color = LightGrey;
			}
			else
			{
				BackgroundImage.color = DarkGrey;
			}
		}

		private void UpdateAmbassador()
		{
			var hasActiveAmbassador = false;

			// Walks down from the last ambassador and activates only the first whose number i + 1
			// divides Index + 1. With three ambassadors and Index 5, ambassador 2 shows.
			// Ambassador 0 always matches.
			for (var i = Layout.Ambassadors.Length - 1; i >= 0; i--)
			{
				var show = (Index + 1) % (i + 1) == 0;
				Layout.Ambassadors[i].SetActive(show && !hasActiveAmbassador);
				if (show)
				{
					hasActiveAmbassador = true;
				}
			}
		}

		private void UpdateLayout()
		{
			foreach (var layout in Layouts)
			{
				layout.Parent.SetActive(layout == Layout);
			}
		}

		#endregion

		#endregion
	}
}
