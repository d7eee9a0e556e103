/*
 * Displays a single match row. It writes the match's formatted result text and sets the home and
 * away flag images to sprites that the main canvas looks up for each team.
 */
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;

namespace Priletro.Games.GameTwo.Modules.Welcome.Ui
{
    public class MatchResultUi : BaseUi
    {
        public Text ResultText;
        public Image HomeTeamFlagImage;
        public Image AwayTeamFlagImage;

        public MatchResultUi()
        {
        }

        /// <summary>
        /// sizeDelta matches the actual size only when the anchors are not stretched apart.
        /// </summary>
        public float Height => (transform as RectTransform).sizeDelta.y;
        public float Width => (transform as RectTransform).sizeDelta.x;

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) return;
            base.Initialize(context);
        }

        public void UpdateUi(EuroMatchDataModel result)
        {
            // A null result leaves the row's previous text and flags unchanged.
            if (result == null) return;
            ResultText.text = result.FormatedResult;
            HomeTeamFlagImage.sprite = MainCanvas.GetNationFlagSprite(result.TeamHome);
            AwayTeamFlagImage.sprite = MainCanvas.GetNationFlagSprite(result.TeamAway);
        }
    }
}
