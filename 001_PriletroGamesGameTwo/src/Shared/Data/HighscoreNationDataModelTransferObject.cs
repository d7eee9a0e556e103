/*
 * Pairs a nation name with its long score for JSON transfer. With Nation "X" and Score 5, ToString
 * returns "[HighscoreNationDataModelTransferObject Nation: 'X' Score: '5']".
 */
using Tordedex.Oase.Data;
using Newtonsoft.Json;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class HighscoreNationDataModelTransferObject : BaseTransferObject
    {
        [JsonProperty("nation")]
        public string Nation;

        [JsonProperty("score")]
        public long Score;

        /// <summary>
        /// Both members are a string and a long, so the copy shares no mutable state with the
        /// source.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new HighscoreNationDataModelTransferObject { Nation = Nation, Score = Score };
        }

        public override string ToString()
        {
            return "[" + this.GetType().Name +
                   " Nation: '" + Nation +
                   "' Score: '" + Score + "']";
        }
    }
}
