/*
 * Friends highscore row. It adds the profile name, a profile picture loaded from its URL, the
 * nation flag and a replay button to the base row, and highlights the row of the signed-in
 * Facebook user.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Data;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
	public class FriendsHighscoreListItemUi : BaseHighscoreListItemUi
	{
		public Text ProfileNameText;
		public Image ProfileImage;
		public Image NationImage;
		public Image PositionBackgroundImage;
		public Button ReplaySeedButton;

		protected override void Awake()
		{
		}

		public override void Initialize(Shared.MainContext context)
		{
			if (IsInitialized)
				return;

			base.Initialize(context);

			UpdateUi();
		}

		public override void UpdateUi()
		{
			base.UpdateUi();

			ProfileNameText.text = Data.Profile.Name;
			MainCanvas.LoadImage(Data.Profile.ProfileImageUrl, sprite => ProfileImage.sprite = sprite);
			NationImage.sprite = MainCanvas.GetNationFlagSprite(Data.Profile.Nation);
			ReplaySeedButton.onClick.AddListener(ButtonReplaySeedClicked);

			// On the user's own row, the position background is shown and the position text turns
			// white; other rows are left unchanged.
			if (IsMe)
			{
				PositionBackgroundImage.gameObject.SetActive(true);
				PositionText.color = Color.white;
			}
		}

		/// <summary>
		/// True when the entry's Facebook id equals the id of the profile held by FacebookApiProxy.
		/// </summary>
		public bool IsMe
		{
			get { return Data.Profile.FacebookId == Context.GetProxy<FacebookApiProxy>().FacebookProfile.Id; }
		}
	}
}
