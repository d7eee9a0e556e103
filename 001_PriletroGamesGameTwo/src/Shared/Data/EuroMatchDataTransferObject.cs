/*
 * Carries one match result as JSON: the date, both team names and both scores under lower-camel
 * keys. EuroMatchesDataTransferObject holds these in its Matches list and clones them one by one.
 */
using System;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class EuroMatchDataTransferObject : BaseTransferObject
    {
        [JsonProperty("date")]
        public DateTime Date
        {
            get;
            set;
        }

        [JsonProperty("teamHome")]
        public string TeamHome
        {
            get;
            set;
        }

        [JsonProperty("teamAway")]
        public string TeamAway
        {
            get;
            set;
        }

        [JsonProperty("scoreHome")]
        public int ScoreHome
        {
            get;
            set;
        }

        [JsonProperty("scoreAway")]
        public int ScoreAway
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// DateTime and int are value types and strings are immutable, so this member-wise copy
        /// shares nothing changeable with the source.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new EuroMatchDataTransferObject
            {
                Date = Date,
                TeamHome = TeamHome,
                TeamAway = TeamAway,
                ScoreHome = ScoreHome,
                ScoreAway = ScoreAway
            };
        }

        /// <summary>
        /// Date prints in the current culture's default format, and a null team name prints as
        /// empty quotes.
        /// </summary>
        public override string ToString()
        {
            return "[" + this.GetType().Name +
                " Date: '" + Date +
                "' TeamHome: '" + TeamHome +
                "' TeamAway: '" + TeamAway +
                "' ScoreHome: '" + ScoreHome +
                "' ScoreAway: '" + ScoreAway + "']";
        }

        #endregion
    }
}
