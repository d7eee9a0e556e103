/*
 * One row of the Facebook friend list, built from a FacebookFriendDataModel. Initialize fills in
 * the name, profile picture and nation flag once, and UpdateUi alternates the row background by
 * index.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
    public class FacebookFriendlistItemUi : ListItemUi<FacebookFriendDataModel>
	{
        public Color LightGrey;
        public Color DarkGrey;

        #region Components

        public Text Name;
		public Image BackgroundImage;
        public Image ProfileImage;
        public Image NationImage;

        #endregion

        #region MonoBehaviour

        protected override void Awake()
		{
		}

        #endregion

        #region abstract

        public override void Initialize(MainContext context)
		{
            if (IsInitialized)
            {
                return;
            }

			base.Initialize(context);

            Name.text = Data.Name;

            // The picture arrives in a callback; ProfileImage is checked as well because a Unity
            // object destroyed before the load finishes compares equal to null.
            MainCanvas.LoadImage( Data.ProfileImageUrl, sprite =>
            {
                if ( sprite != null && ProfileImage != null )
                {
                    ProfileImage.sprite = sprite;
                }
            });

            NationImage.sprite = MainCanvas.GetNationFlagSprite( Data.Nation );

            UpdateUi();
		}

		public override void UpdateUi()
		{
			base.UpdateUi();

		    // Index 0 gives 1 % 2 = 1 and DarkGrey, and index 1 gives LightGrey, so rows alternate
		    // starting with dark.
		    if ( ( Index + 1 ) % 2 == 0 )
		    {
		        BackgroundImage.color = LightGrey;
		    }
		    else
		    {
		        BackgroundImage.color = DarkGrey;
		    }
		}

		#endregion
	}
}
