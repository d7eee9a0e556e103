/*
 * Keeps the nine counters of one highscore's run and moves them between this model and
 * HighscoreStatsDataModelTransferObject. Update pulls a transfer object's values in through the
 * setters, ToTransferObject hands the same values back out, and Clone builds a second model on the
 * same MainContext. Every property reads its private field directly and writes that field only
 * through SetProperty, passing its own name as a string.
 */
using System;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// What happened during a highscore's run.
    /// </summary>
    public class HighscoreStatsDataModel : BaseDataModel<HighscoreStatsDataModelTransferObject, HighscoreStatsDataModel>
    {
        /// <summary>
        /// All counters are ints and start at 0 in a new model; nothing here limits their range or
        /// sign.
        /// </summary>
        private int _duration;
        private int _distance;
        private int _coins;
        private int _superCoins;
        private int _countryCoins;
        private int _magnets;
        private int _extraLives;
        private int _multipliers;
        private int _bordersCrossed;

        /// <summary>
        /// Only passes the context on to the base constructor; Clone gives each copy this model's
        /// Context.
        /// </summary>
        public HighscoreStatsDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties
        public int Duration
        {
            get { return _duration; }
            // In every setter the name string equals the property name, so renaming a property
            // means renaming its string too.
            set { SetProperty("Duration", ref _duration, value); }
        }

        public int Distance
        {
            get { return _distance; }
            set { SetProperty("Distance", ref _distance, value); }
        }

        public int Coins
        {
            get { return _coins; }
            set { SetProperty("Coins", ref _coins, value); }
        }

        public int SuperCoins
        {
            get { return _superCoins; }
            set { SetProperty("SuperCoins", ref _superCoins, value); }
        }

        public int CountryCoins
        {
            get { return _countryCoins; }
            set { SetProperty("CountryCoins", ref _countryCoins, value); }
        }

        public int Magnets
        {
            get { return _magnets; }
            set { SetProperty("Magnets", ref _magnets, value); }
        }

        public int ExtraLives
        {
            get { return _extraLives; }
            set { SetProperty("ExtraLives", ref _extraLives, value); }
        }

        public int Multipliers
        {
            get { return _multipliers; }
            set { SetProperty("Multipliers", ref _multipliers, value); }
        }

        public int BordersCrossed
        {
            get { return _bordersCrossed; }
            set { SetProperty("BordersCrossed", ref _bordersCrossed, value); }
        }
        #endregion Properties

        /// <summary>
        /// Assigns all nine properties through their setters in declaration order, so incoming
        /// values take the same SetProperty path as any outside assignment; transferObject must not
        /// be null.
        /// </summary>
        protected override void Update(HighscoreStatsDataModelTransferObject transferObject, Action disableChangeLogging)
        {
            Duration = transferObject.Duration;
            Distance = transferObject.Distance;
            Coins = transferObject.Coins;
            SuperCoins = transferObject.SuperCoins;
            CountryCoins = transferObject.CountryCoins;
            Magnets = transferObject.Magnets;
            ExtraLives = transferObject.ExtraLives;
            Multipliers = transferObject.Multipliers;
            BordersCrossed = transferObject.BordersCrossed;
        }

        /// <summary>
        /// The object initializer runs after the constructor and sets each value through its
        /// setter; since all nine are ints, the copy shares no state with this model.
        /// </summary>
        public override IDataModel<HighscoreStatsDataModelTransferObject, HighscoreStatsDataModel> Clone()
        {
            return new HighscoreStatsDataModel(Context)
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
        /// Copies the nine values into a new transfer object, mirroring Update, so calling Update
        /// on another model with this result gives it the same counters.
        /// </summary>
        public override HighscoreStatsDataModelTransferObject ToTransferObject()
        {
            return new HighscoreStatsDataModelTransferObject()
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
        /// Lists the nine counters in declaration order, each in single quotes; a new model prints
        /// Duration: '0' and zeros for all the rest.
        /// </summary>
        public override string ToString()
        {
            return "[" + GetType().Name +
                   " Duration: '" + Duration + "' Distance: '" + Distance + "' Coins: '" + Coins +
                   "' SuperCoins: '" + SuperCoins + "' CountryCoins: '" + CountryCoins + "' Magnets: '" + Magnets +
                   "' ExtraLives: '" + ExtraLives + "' Multipliers: '" + Multipliers + "' BordersCrossed: '" + BordersCrossed + "']";
        }
    }
}
