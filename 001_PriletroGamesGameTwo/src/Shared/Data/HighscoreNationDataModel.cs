/*
 * Pairs a nation name with a long score as a model whose two setters go through SetProperty, and
 * converts both values to and from HighscoreNationDataModelTransferObject. Update, Clone and
 * ToTransferObject each copy the same two fields, so a new field must be added to all three as
 * well as to ToString.
 */
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class HighscoreNationDataModel : BaseDataModel<HighscoreNationDataModelTransferObject, HighscoreNationDataModel>
    {
        private string _nation;
        private long _score;

        public HighscoreNationDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties
        public string Nation
        {
            get { return _nation; }
            set { SetProperty("Nation", ref _nation, value); }
        }

        public long Score
        {
            get { return _score; }
            set { SetProperty("Score", ref _score, value); }
        }
        #endregion Properties

        /// <summary>
        /// Uses the public setters, so both copied values go through SetProperty.
        /// </summary>
        protected override void Update(HighscoreNationDataModelTransferObject transferObject, System.Action disableChangeLogging)
        {
            Nation = transferObject.Nation;
            Score = transferObject.Score;
        }

        public override IDataModel<HighscoreNationDataModelTransferObject, HighscoreNationDataModel> Clone()
        {
            return new HighscoreNationDataModel(Context)
                   {
                       Nation = Nation,
                       Score = Score
                   };
        }

        public override HighscoreNationDataModelTransferObject ToTransferObject()
        {
            return new HighscoreNationDataModelTransferObject()
                   {
                       Nation = Nation,
                       Score = Score
                   };
        }

        public override string ToString()
        {
            // A null Nation prints as '' because string concatenation treats null as empty.
            return "[" + GetType().Name +
                   " Nation: '" + Nation + "' Score: '" + Score + "']";
        }
    }
}
