/*
 * Sets up per-game state on initialization and later turns it into a high-score record. Initialize
 * creates a fresh view model, draws a seed and stores the number of configured tracks.
 * GetHighscoreDataModel combines those values with the ambassador, final score and run stats from
 * the GameStats singleton. Initialize must run first, or Seed and ModuleRange stay 0.
 */
using System;
using Priletro.Games.GameTwo.Modules.CoreGame.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Tordedex.Oase.Core;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Proxies
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class CoreGameProxy : BaseProxy
    {
        #region [ Properties ]

        public long Seed
        {
            get; set;
        }

        public int ModuleRange
        {
            get; set;
        }

        public CoreGameViewModel ViewModel
        {
            get; protected set;
        }


        #endregion

        #region [ Constructors ]

        public CoreGameProxy(MainContext context) : base(context)
        {

        }

        public CoreGameProxy(MainContext context, string name) : base(context, name)
        {

        }

        #endregion

        #region [ Methods ]

        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(Object initSettings)
        {
            // If the check reports earlier initialization, this returns at once, so the existing
            // view model, seed and track count are kept.
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            ViewModel = new CoreGameViewModel();
            // The hash of a new GUID is an int, so the seed only covers the int range even though
            // it is stored as a long.
            Seed = Guid.NewGuid().GetHashCode();
            // The track count is captured once here; later changes to the configuration are not
            // picked up.
            ModuleRange = Game.Core.TrackGenerator.GetInstance().Configuration.Tracks.Count;

            return this;
        }

        public Shared.Data.HighscoreDataModel GetHighscoreDataModel()
        {
            // Reads the shared GameStats instance when called, so call it after the run ends to
            // get the final values.
            return new Shared.Data.HighscoreDataModel(Context)
            {
                Ambassador = (Shared.Data.Ambassador)GameStats.Instance.Ambassador,
                Score = GameStats.Instance.Score.FinalScore,
                Seed = Seed,
                ModuleRange = this.ModuleRange,
                Stats = GetHighscoreStatsDataModel()
            };
        }

        Shared.Data.HighscoreStatsDataModel GetHighscoreStatsDataModel()
        {
            return new Shared.Data.HighscoreStatsDataModel(Context)
            {
                BordersCrossed = GameStats.Instance.Score.CountryBordersCrossed,
                Distance = GameStats.Instance.Score.Distance,
                Duration = GameStats.Instance.Score.Duration
            };
        }

        #endregion
    }
}
