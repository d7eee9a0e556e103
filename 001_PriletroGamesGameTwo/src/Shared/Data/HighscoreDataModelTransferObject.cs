/*
 * Carries one highscore record: the account and profile behind it, the score, the seed and module
 * range, the ambassador, the nation contribution figures, per-run stats and a signature string.
 * Some members are public fields and the rest are auto-properties. Because each has a JsonProperty
 * attribute, Newtonsoft serializes both kinds under the given keys. Clone copies the nested
 * profile and stats through their own Clone methods. ToString flattens every member, nested
 * objects included, into one log line.
 */
using System;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class HighscoreDataModelTransferObject : BaseTransferObject
    {
        [JsonProperty("uuid")]
        public Guid Uuid;

        [JsonProperty("accountUuid")]
        public string AccountUuid;

        [JsonProperty("profile")]
        public FacebookFriendTransferObject Profile
        {
            get;
            set;
        }

        [JsonProperty("score")]
        public long Score
        {
            get;
            set;
        }

        [JsonProperty("seed")]
        public long Seed
        {
            get;
            set;
        }

        [JsonProperty("moduleRange")]
        public int ModuleRange
        {
            get;
            set;
        }

        [JsonProperty("ambassador")]
        public Ambassador Ambassador
        {
            get;
            set;
        }

        [JsonProperty("nationContribution")]
        public long NationContribution;

        [JsonProperty("nationContributionLimitReached")]
        public bool NationContributionLimitReached;

        [JsonProperty("maxContributionCount")]
        public int MaxContributionCount;

        [JsonProperty("stats")]
        public HighscoreStatsDataModelTransferObject Stats
        {
            get;
            set;
        }

        [JsonProperty("signature")]
        public string Signature
        {
            get;
            set;
        }

        /// <summary>
        /// Profile and Stats are cloned through their own Clone methods and cast back to their
        /// concrete types. Both must therefore be non-null before this is called, or a
        /// NullReferenceException is thrown. Every other member is assigned directly into the new
        /// instance.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new HighscoreDataModelTransferObject
            {
                Uuid = Uuid,
                AccountUuid = AccountUuid,
                Profile = (FacebookFriendTransferObject)Profile.Clone(),
                Score = Score,
                Seed = Seed,
                ModuleRange = ModuleRange,
                Ambassador = Ambassador,
                Stats = (HighscoreStatsDataModelTransferObject)Stats.Clone(),
                NationContribution = NationContribution,
                NationContributionLimitReached = NationContributionLimitReached,
                MaxContributionCount = MaxContributionCount,
                Signature = Signature
            };
        }

        /// <summary>
        /// Stats is concatenated through its ToString, so its own bracketed string appears nested
        /// inside this one, and Profile is handled the same way. A null nested member prints as
        /// nothing between its quotes.
        /// </summary>
        public override string ToString()
        {
            return "[" + this.GetType().Name +
                " Uuid: '" + Uuid +
                "' AccountUuid: '" + AccountUuid +
                "' Profile: '" + Profile +
                "' Score: '" + Score +
                "' Seed: '" + Seed +
                "' ModuleRange: '" + ModuleRange +
                "' Ambassador: '" + Ambassador +
                "' NationContribution: '" + NationContribution +
                "' NationContributionLimitReached: '" + NationContributionLimitReached +
                "' MaxContributionCount: '" + MaxContributionCount +
                "' Stats: '" + Stats +
                "' Signature: '" + Signature + "']";
        }
    }
}
