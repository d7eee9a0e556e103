/*
 * Describes one highscore entry: ids, seed, score, module range, an ambassador value, nation
 * contribution figures, a nested friend profile and nested stats. The constructor creates the
 * Profile and Stats models up front. Update then fills them in place through their own Update
 * calls and logs a change entry for each by hand, since their setters are not used. Signature is
 * recomputed on every read from five of the fields and travels outward only through
 * ToTransferObject; Update never reads a signature back. Duration and Distance read straight
 * through to Stats.
 */
using System;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Utils.Security;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class HighscoreDataModel : BaseDataModel<HighscoreDataModelTransferObject, HighscoreDataModel>
    {
        private Guid _uuid;
        private string _accountUuid;
        private long _seed;
        private long _score;
        private int _maxContributionCount;
        private FacebookFriendDataModel _profile;
        private int _moduleRange;
        private Ambassador _ambassador;
        private long _nationContribution;
        private bool _nationContributionLimitReached;
        private HighscoreStatsDataModel _stats;

        public HighscoreDataModel(MainContext context)
            : base(context)
        {
            // Both nested models must exist before Update, Clone, ToTransferObject, ToString,
            // Duration and Distance run, since each dereferences them without a null check.
            Profile = new FacebookFriendDataModel(Context);
            Stats = new HighscoreStatsDataModel(Context);
        }

        #region Properties
        public Guid Uuid
        {
            get { return _uuid; }
            set { SetProperty("Uuid", ref _uuid, value); }
        }

        public string AccountUuid
        {
            get { return _accountUuid; }
            set { SetProperty("AccountUuid", ref _accountUuid, value); }
        }

        public long Seed
        {
            get { return _seed; }
            set { SetProperty("Seed", ref _seed, value); }
        }

        public long Score
        {
            get { return _score; }
            set { SetProperty("Score", ref _score, value); }
        }

        public int MaxContributionCount
        {
            get { return _maxContributionCount; }
            set { SetProperty("MaxContributionCount", ref _maxContributionCount, value); }
        }
        
        public FacebookFriendDataModel Profile
        {
            get { return _profile; }
            set { SetProperty("Profile", ref _profile, value); }
        }

        public int ModuleRange
        {
            get { return _moduleRange; }
            set { SetProperty("ModuleRange", ref _moduleRange, value); }
        }
        
        public Ambassador Ambassador
        {
            get { return _ambassador; }
            set { SetProperty("Ambassador", ref _ambassador, value); }
        }

        public long NationContribution
        {
            get { return _nationContribution; }
            set { SetProperty("NationContribution", ref _nationContribution, value); }
        }

        public bool NationContributionLimitReached
        {
            get { return _nationContributionLimitReached; }
            set { SetProperty("NationContributionLimitReached", ref _nationContributionLimitReached, value); }
        }
        
        /// <summary>
        /// Only Uuid, AccountUuid, Seed, Score and ModuleRange feed the hash, so changes to the
        /// profile, stats, ambassador or contribution fields leave it the same. The parts are
        /// joined by plain string concatenation with no separator: the Guid in its default
        /// hyphenated form, a null AccountUuid as nothing, and the numbers as decimal text. With
        /// Seed 7, Score 120 and ModuleRange 3, the string ends in "71203".
        /// </summary>
        public string Signature
        {
            get
            {
                return Hash.Sha1Base64String(Uuid + AccountUuid + Seed + Score + ModuleRange);
            }
        }

        public HighscoreStatsDataModel Stats
        {
            get { return _stats; }
            set { SetProperty("Stats", ref _stats, value); }
        }

        public int Duration { get { return Stats.Duration; } }
        public float Distance { get { return Stats.Distance; } }
        #endregion Properties

        protected override void Update(HighscoreDataModelTransferObject transferObject, Action disableChangeLogging)
        {
            Uuid = transferObject.Uuid;
            AccountUuid = transferObject.AccountUuid;
            Seed = transferObject.Seed;
            Score = transferObject.Score;

            // A null incoming Profile keeps the current profile and logs no Profile entry.
            // Otherwise the existing instance is updated in place, so OldValue and NewValue point
            // to the same object.
            if (transferObject.Profile != null)
            {
                Profile.Update(transferObject.Profile);
                _changedProperties.Add(new ChangedPropertyEntry()
                                       {
                                           PropertyName = "Profile",
                                           Model = this,
                                           OldValue = Profile,
                                           NewValue = Profile
                                       });
            }
            
            Ambassador = transferObject.Ambassador;
            ModuleRange = transferObject.ModuleRange;
            NationContribution = transferObject.NationContribution;
            NationContributionLimitReached = transferObject.NationContributionLimitReached;
            MaxContributionCount = transferObject.MaxContributionCount;

            // Unlike Profile, Stats goes through its Update with no null check on the incoming
            // stats, and a Stats entry is logged on every call.
            Stats.Update(transferObject.Stats);
            _changedProperties.Add(new ChangedPropertyEntry()
                               {
                                   PropertyName = "Stats",
                                   Model = this,
                                   OldValue = Stats,
                                   NewValue = Stats
                               });
        }

        public override IDataModel<HighscoreDataModelTransferObject, HighscoreDataModel> Clone()
        {
            // Profile is deep-copied through FacebookFriendDataModel.Clone, which round-trips via
            // its transfer object, and Stats uses its own Clone. The as casts yield null if a
            // Clone returns another type.
            return new HighscoreDataModel(Context)
                   {
                       Uuid = Uuid,
                       AccountUuid = AccountUuid,
                       Seed = Seed,
                       Score = Score,
                       Profile = Profile.Clone() as FacebookFriendDataModel,
                       Ambassador = Ambassador,
                       ModuleRange = ModuleRange,
                       Stats = Stats.Clone() as HighscoreStatsDataModel,
                       NationContribution = NationContribution,
                       NationContributionLimitReached = NationContributionLimitReached,
                       MaxContributionCount = MaxContributionCount
                   };
        }

        /// <summary>
        /// Signature is computed at this moment, so it matches the five hashed fields as they stand
        /// when the transfer object is built.
        /// </summary>
        public override HighscoreDataModelTransferObject ToTransferObject()
        {
            return new HighscoreDataModelTransferObject()
                   {
                       Uuid = Uuid,
                       AccountUuid = AccountUuid,
                       Seed = Seed,
                       Score = Score,
                       Profile = Profile.ToTransferObject(),
                       Ambassador = Ambassador,
                       Signature = Signature,
                       ModuleRange = ModuleRange,
                       Stats = Stats.ToTransferObject(),
                       NationContribution = NationContribution,
                       NationContributionLimitReached = NationContributionLimitReached,
                       MaxContributionCount = MaxContributionCount
                   };
        }

        public override string ToString()
        {
            // Reads Signature, so each call recomputes the hash.
            return "[" + GetType().Name +
                   " Uuid: '" + Uuid + "' AccountUuid: '" + AccountUuid + "' Profile: '" + Profile.ToString() + "' Score: '"+ Score + "' Seed: '" + Seed + "' ModuleRange: '" + ModuleRange + "' Ambassador: '" + Ambassador + "' Stats: '" + Stats.ToString() + "' NationContribution: '" + NationContribution.ToString() + "' NationContributionLimitReached: '" + NationContributionLimitReached.ToString() + "' Signature: '" + Signature + "']";
        }
    }
}
