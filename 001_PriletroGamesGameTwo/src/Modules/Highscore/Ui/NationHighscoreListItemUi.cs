/*
 * Draws one row of the nation highscore list: an alternating background, the rank, the nation flag
 * and the score in German number format. The row whose nation matches the logged-in Facebook
 * profile also gets a highlight and the profile picture. Initialize subscribes to the proxy's
 * ProfileImageLoaded so the picture can be filled in once it arrives.
 */
using System;
using System.Globalization;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class NationHighscoreListItemUi : ListItemUi<HighscoreNationDataModel>
    {
        public Color LightGrey;
        public Color DarkGrey;

        public Image BackgroundImage;
        public Image PositionBackgroundImage;

        public Image NationImage;
        public Image ProfileImage;

        public Text ScoreText;
        public Text PositionText;

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            Context.GetProxy<FacebookApiProxy>().ProfileImageLoaded += FacebookProfileLoaded;
            UpdateUi();
        }

        private void FacebookProfileLoaded()
        {
            // Only the player's own nation row swaps in the picture; ProfileImage is null-checked
            // inside the callback because the callback runs later.
            if (IsMe)
            {
                Synchronize(
                    () =>
                    {
                        if (null != ProfileImage)
                        {
                            ProfileImage.sprite = Context.GetProxy<FacebookApiProxy>().FacebookProfile.ImageSprite;
                        }
                    }
                );
            }
        }

        public override void UpdateUi()
        {
            base.UpdateUi();

            // The rank is Index + 1, so rank 1 (Index 0) is dark grey, rank 2 is light grey, and
            // so on alternately.
            if ((Index + 1) % 2 == 0)
            {
                BackgroundImage.color = LightGrey;
            }
            else
            {
                BackgroundImage.color = DarkGrey;
            }

            var sprite = Context.GetProxy<FacebookApiProxy>().FacebookProfile.ImageSprite;

            // Keeps the existing sprite when the profile image has not loaded yet.
            if (IsMe && (sprite != null))
            {
                ProfileImage.sprite = sprite;
            }

            ProfileImage.gameObject.SetActive(IsMe);

            NationImage.sprite = MainCanvas.GetNationFlagSprite(Data.Nation);

            PositionBackgroundImage.gameObject.SetActive(IsMe);
            PositionText.text = (Index + 1).ToString();

            // The de-DE culture groups thousands with dots: 1234567 shows as 1.234.567.
            ScoreText.text = Data.Score.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));
        }

        public Boolean IsMe => Context.GetProxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn && Data.Nation == Context.GetProxy<FacebookApiProxy>().FacebookProfile.Nation;
    }
}
