/*
 * JSON form of the nation ranking, read by HighscoresNationDataModel.Update: nation and
 * contribution as single values, scores as an array of row objects.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The nation ranking, with the nation and the contribution of the asking player.
    /// </summary>
    public class HighscoresNationDataModelTransferObject : BaseTransferObject
    {
        [JsonProperty("nation")]
        public string Nation
        {
            get;
            set;
        }

        [JsonProperty("contribution")]
        public long Contribution
        {
            get;
            set;
        }

        [JsonProperty("scores")]
        public List<HighscoreNationDataModelTransferObject> Scores
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Copies Nation and Contribution as they are and clones each row into a new list; a
        /// missing scores array leaves Scores null and makes Select throw.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new HighscoresNationDataModelTransferObject
            {
                Nation = Nation,
                Contribution = Contribution,
                Scores = Scores.Select(i => (HighscoreNationDataModelTransferObject)i.Clone()).ToList()
            };
        }

        #endregion
    }
}
