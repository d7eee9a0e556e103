/*
 * Records per-run counters for a highscore, such as duration, distance, coin and pickup counts,
 * and borders crossed, each as an int under a camelCase JSON key. Clone and ToString come before
 * the properties they use, and both list all nine counters in the same order. A counter added
 * below must also be added to both methods, or it is left out of copies and log output.
 */
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class HighscoreStatsDataModelTransferObject : BaseTransferObject
    {
        #region TransferObject implementation

        /// <summary>
        /// All nine counters are ints, so assigning them gives a copy that shares nothing with the
        /// source.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new HighscoreStatsDataModelTransferObject
            {
                Duration = Duration,
                Distance = Distance,
                Coins = Coins,
                SuperCoins = SuperCoins,
                CountryCoins = CountryCoins,
                Magnets = Magnets,
                ExtraLives = ExtraLives,
                Multipliers = Multipliers,
                BordersCrossed = BordersCrossed
            };
        }

        /// <summary>
        /// A fresh instance prints every counter as '0', because int properties default to zero.
        /// The leading name comes from the runtime type.
        /// </summary>
        public override string ToString()
        {
            return "[" + this.GetType().Name +
                " Duration: '" + Duration +
                "' Distance: '" + Distance +
                "' Coins: '" + Coins +
                "' SuperCoins: '" + SuperCoins +
                "' CountryCoins: '" + CountryCoins +
                "' Magnets: '" + Magnets +
                "' ExtraLives: '" + ExtraLives +
                "' Multipliers: '" + Multipliers +
                "' BordersCrossed: '" + BordersCrossed + "']";
        }

        #endregion

        [JsonProperty("duration")]
        public int Duration
        {
            get;
            set;
        }

        [JsonProperty("distance")]
        public int Distance
        {
            get;
            set;
        }

        [JsonProperty("coins")]
        public int Coins
        {
            get;
            set;
        }

        [JsonProperty("superCoins")]
        public int SuperCoins
        {
            get;
            set;
        }

        [JsonProperty("countryCoins")]
        public int CountryCoins
        {
            get;
            set;
        }

        [JsonProperty("magnets")]
        public int Magnets
        {
            get;
            set;
        }

        [JsonProperty("extraLives")]
        public int ExtraLives
        {
            get;
            set;
        }

        [JsonProperty("multipliers")]
        public int Multipliers
        {
            get;
            set;
        }

        [JsonProperty("bordersCrossed")]
        public int BordersCrossed
        {
            get;
            set;
        }
    }
}
