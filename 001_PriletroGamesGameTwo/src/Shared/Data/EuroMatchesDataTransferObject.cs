/*
 * JSON wrapper holding the list of match results under the key matches.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class EuroMatchesDataTransferObject : BaseTransferObject
    {
        [JsonProperty("matches")]
        public List<EuroMatchDataTransferObject> Matches
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Clones each match into a new list, so the copy owns its entries; a null Matches makes
        /// Select throw.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new EuroMatchesDataTransferObject
            {
                Matches = Matches.Select(i => (EuroMatchDataTransferObject)i.Clone()).ToList()
            };
        }

        #endregion
    }
}
