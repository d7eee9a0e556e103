/*
 * JSON form of a highscore list, with its entries under the key scores, read one by one by
 * HighscoresDataModel.Update.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class HighscoresDataModelTransferObject : BaseTransferObject
    {
        [JsonProperty("scores")]
        public List<HighscoreDataModelTransferObject> Scores
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Builds a new list of cloned entries; a null Scores makes Select throw.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new HighscoresDataModelTransferObject
            {
                Scores = Scores.Select(i => (HighscoreDataModelTransferObject)i.Clone()).ToList()
            };
        }

        #endregion
    }
}
