/*
 * Wraps the welcome answer, which has two nested transfer objects under the JSON keys
 * "euroMatches" and "nationHighscore". Newtonsoft.Json fills both.
 */
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The welcome answer: the latest Euro match results and the nation ranking.
    /// </summary>
    public class WelcomeDataTransferObject : BaseTransferObject
    {
        [JsonProperty("euroMatches")]
        public EuroMatchesDataTransferObject EuroMatches
        {
            get;
            set;
        }

        [JsonProperty("nationHighscore")]
        public HighscoresNationDataModelTransferObject NationHighscore
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Clones both nested objects through their own Clone, so the copy shares neither instance.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new WelcomeDataTransferObject
            {
                EuroMatches = (EuroMatchesDataTransferObject)EuroMatches.Clone(),
                NationHighscore = (HighscoresNationDataModelTransferObject)NationHighscore.Clone()
            };
        }

        #endregion
    }
}
