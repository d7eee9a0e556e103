/*
 * The score of one run. Coins holds the banked points; the running coin combo is banked with its
 * multiplier by ApplyComboCoins. The bonus adds the distance, the power-ups and the country coins,
 * each with its points, and the final score is the coins plus the bonus. Reset starts a new run
 * and keeps the points and the combo start multiplier, which are set once per game.
 */
using Priletro.Games.GameTwo.Shared.Utils.Security;

namespace Priletro.Games.GameTwo.Shared.Data.Stats
{
    public class ScoreStats
    {
        /// <summary>
        /// The coins collected in a row, worth their sum times the multiplier.
        /// </summary>
        public class CoinComboStats
        {
            public float Multiplier;
            public int Coins;
            public int ComboCount;
        }

        private SafeFloat _comboStartMultiplier = 1f;

        public ScoreStats()
        {
            Reset();
        }

        public CoinComboStats CoinCombo { get; private set; }

        public int Coins { get; set; }

        public int ComboCoins
        {
            get { return (int)(CoinCombo.Coins * CoinCombo.Multiplier); }
        }

        public float CountryBorderMultiplier { get; set; }
        public int CountryBordersCrossed { get; set; }

        public SafeInt CountryCoinCount { get; set; }
        public SafeFloat CountryCoinMultiplier { get; set; }

        /// <summary>
        /// The multiplier every coin combo starts with.
        /// </summary>
        public SafeFloat ComboStartMultiplier
        {
            get { return _comboStartMultiplier; }
            set
            {
                _comboStartMultiplier = value;

                if (CoinCombo.ComboCount == 0)
                {
                    CoinCombo.Multiplier = value;
                }
            }
        }

        public int Distance { get; set; }
        public float RunningTime { get; set; }

        public int Duration
        {
            get { return (int)RunningTime; }
        }

        public int PowerUpCount { get; set; }

        public int PointsPerPowerUp { get; set; }
        public float PointsPerDistance { get; set; }
        public float PointsPerCountryCoin { get; set; }

        public int BonusScore
        {
            get { return (int)(Distance * PointsPerDistance + PowerUpCount * PointsPerPowerUp + CountryCoinCount * PointsPerCountryCoin); }
        }

        public int FinalScore
        {
            get { return Coins + BonusScore; }
        }

        /// <summary>
        /// Banks the running combo into Coins and starts a new one.
        /// </summary>
        public void ApplyComboCoins()
        {
            Coins += ComboCoins;

            CoinCombo = new CoinComboStats { Multiplier = ComboStartMultiplier };
        }

        public void Reset()
        {
            CoinCombo = new CoinComboStats { Multiplier = ComboStartMultiplier };
            Coins = 0;
            CountryBorderMultiplier = 1f;
            CountryBordersCrossed = 0;
            CountryCoinCount = 0;
            CountryCoinMultiplier = 1f;
            Distance = 0;
            RunningTime = 0;
            PowerUpCount = 0;
        }
    }
}
