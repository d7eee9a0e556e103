/*
 * Draws one personal highscore row: distance, duration and the image for the ambassador used in
 * that run. Initialize maps each Ambassador value to its image and hides them all, then UpdateUi
 * turns on the one that matches the row's data.
 */
using System;
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class PersonalHighscoreListItemUi : BaseHighscoreListItemUi
    {
        public Text DurationText;
        public Text DistanceText;
        public Image OliverKahnImage;
        public Image PeterSchmeichelImage;
        public Image MichaelKonzelImage;
        public Image GeerdDeVliegerImage;
        public Button ReplaySeedButton;

        private Dictionary<Ambassador, Image> _ambassadorImages = new Dictionary<Ambassador, Image>();

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            _ambassadorImages.Add(Ambassador.OliverKahn, OliverKahnImage);
            _ambassadorImages.Add(Ambassador.PeterSchmeichel, PeterSchmeichelImage);
            _ambassadorImages.Add(Ambassador.GeertDeVlieger, GeerdDeVliegerImage);
            _ambassadorImages.Add(Ambassador.MichaelKonsel, MichaelKonzelImage);

            foreach (var image in _ambassadorImages)
            {
                image.Value.gameObject.SetActive(false);
            }

            UpdateUi();
        }

        public override void UpdateUi()
        {
            base.UpdateUi();

            DistanceText.text = GetFormatedDistance();
            DurationText.text = GetFormatedDuration();
            // An ambassador that is not in the dictionary throws KeyNotFoundException here.
            _ambassadorImages[Data.Ambassador].gameObject.SetActive(true);

            ReplaySeedButton.onClick.AddListener(ButtonReplaySeedClicked);
        }

        private String GetFormatedDuration()
        {
            // TimeSpan prints hh:mm:ss; dropping the first three characters leaves mm:ss, so 125
            // seconds gives 00:02:05 and then 02:05.
            return TimeSpan.FromSeconds(Data.Duration).ToString().Substring(3);
        }

        private String GetFormatedDistance()
        {
            // Below 500 the raw metre value is shown; from 500 on it becomes kilometres with two
            // decimals, so 1234 becomes 1.23 km, written with the current culture's decimal
            // separator.
            if (Data.Distance < 500f)
            {
                return Data.Distance + " m";
            }

            return (Data.Distance / 1000f).ToString("0.00") + " km";
        }
    }
}
