/*
 * Holds one match's date, both team names and both scores as a model whose setters each go through
 * the base SetProperty with the property's name. It converts to and from
 * EuroMatchDataTransferObject. Update copies every field in from a transfer object,
 * ToTransferObject copies them back out, and Clone builds a fresh model on the same MainContext
 * with the same values.
 */
using System;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class EuroMatchDataModel : BaseDataModel<EuroMatchDataTransferObject, EuroMatchDataModel>
    {
        private DateTime _date;
        private string _teamHome;
        private string _teamAway;
        private int _scoreHome;
        private int _scoreAway;

        public EuroMatchDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty("Date", ref _date, value); }
        }

        public string TeamHome
        {
            get { return _teamHome; }
            set { SetProperty("TeamHome", ref _teamHome, value); }
        }

        public string TeamAway
        {
            get { return _teamAway; }
            set { SetProperty("TeamAway", ref _teamAway, value); }
        }

        public int ScoreHome
        {
            get { return _scoreHome; }
            set { SetProperty("ScoreHome", ref _scoreHome, value); }
        }

        public int ScoreAway
        {
            get { return _scoreAway; }
            set { SetProperty("ScoreAway", ref _scoreAway, value); }
        }

        /// <summary>
        /// Built from the two scores on each read rather than stored, so it has no SetProperty call
        /// of its own; ScoreHome 2 and ScoreAway 1 give "2 : 1".
        /// </summary>
        public string FormatedResult
        {
            get { return ScoreHome + " : " + ScoreAway; }
        }
        #endregion Properties

        /// <summary>
        /// Assigns through the public setters, so each copied field goes through SetProperty just
        /// as an outside assignment would.
        /// </summary>
        protected override void Update(EuroMatchDataTransferObject transferObject, Action disableChangeLogging)
        {
            Date = transferObject.Date;
            TeamHome = transferObject.TeamHome;
            TeamAway = transferObject.TeamAway;
            ScoreHome = transferObject.ScoreHome;
            ScoreAway = transferObject.ScoreAway;
        }

        /// <summary>
        /// Uses object-initializer setters on the new instance, so the copy's values also pass
        /// through its own SetProperty calls.
        /// </summary>
        public override IDataModel<EuroMatchDataTransferObject, EuroMatchDataModel> Clone()
        {
            return new EuroMatchDataModel(Context){Date = Date, TeamHome = TeamHome, TeamAway = TeamAway, ScoreHome = ScoreHome, ScoreAway = ScoreAway};
        }

        public override EuroMatchDataTransferObject ToTransferObject()
        {
            return new EuroMatchDataTransferObject(){Date = Date, TeamHome = TeamHome, TeamAway = TeamAway, ScoreHome = ScoreHome, ScoreAway = ScoreAway};
        }

        public override string ToString()
        {
            return "[" + GetType().Name + " Date: '" + Date + "' TeamHome: '" + TeamHome + "' TeamAway: '" + TeamAway + "' ScoreHome: '" + ScoreHome + "' ScoreAway: '" + ScoreAway + "']";
        }
    }
}
