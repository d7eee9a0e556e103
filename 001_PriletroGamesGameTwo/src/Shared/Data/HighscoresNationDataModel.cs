/*
 * Holds the nation ranking as a data model: a Nation string, a long Contribution and a list of
 * HighscoreNationDataModel rows, lent out as is through IListDataProvider. Update copies the two
 * single values through their setters and rebuilds the rows; Clone and ToTransferObject copy all
 * three parts, the rows one by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The nation ranking, with the player's nation and what the player contributed to it.
    /// </summary>
    public class HighscoresNationDataModel : BaseDataModel<HighscoresNationDataModelTransferObject, HighscoresNationDataModel>, IListDataProvider<HighscoreNationDataModel>
    {
        private string _nation;
        /// <summary>
        /// A long, so a contribution past int.MaxValue from the transfer object keeps its value.
        /// </summary>
        private long _contribution;
        private List<HighscoreNationDataModel> _scores;

        public HighscoresNationDataModel(MainContext context)
            : base(context)
        {
            // Starting with an empty list keeps Update's Clear and Count from meeting null.
            Scores = new List<HighscoreNationDataModel>();
        }

        #region Properties
        public string Nation
        {
            get { return _nation; }
            set { SetProperty("Nation", ref _nation, value); }
        }

        public long Contribution
        {
            get { return _contribution; }
            set { SetProperty("Contribution", ref _contribution, value); }
        }

        public List<HighscoreNationDataModel> Scores
        {
            get { return _scores; }
            set { SetProperty("Scores", ref _scores, value); }
        }
        #endregion Properties

        /// <summary>
        /// Scores is emptied and refilled in place, so afterwards the rows match
        /// transferObject.Scores in number and order; that list must not be null.
        /// </summary>
        protected override void Update(HighscoresNationDataModelTransferObject transferObject, Action disableChangeLogging)
        {
            Nation = transferObject.Nation;
            Contribution = transferObject.Contribution;

            Scores.Clear();
            foreach (HighscoreNationDataModelTransferObject element in transferObject.Scores)
            {
                HighscoreNationDataModel dataModel = new HighscoreNationDataModel(Context);
                dataModel.Update(element);
                Scores.Add(dataModel);
            }

            // Refilling in place skips the Scores setter, so the Scores change entry is added here
            // directly, with the same list as both old and new value.
            _changedProperties.Add(new ChangedPropertyEntry()
                                   {
                                       PropertyName = "Scores",
                                       Model = this,
                                       OldValue = Scores,
                                       NewValue = Scores
                                   });
        }

        /// <summary>
        /// Nation is a string and Contribution a long, so only the rows need cloning for the copy
        /// to get its own list.
        /// </summary>
        public override IDataModel<HighscoresNationDataModelTransferObject, HighscoresNationDataModel> Clone()
        {
            return new HighscoresNationDataModel(Context)
                   {
                       Nation = Nation,
                       Contribution = Contribution,
                       Scores = Scores.Select(i => (HighscoreNationDataModel)i.Clone()).ToList()
                   };
        }

        public override HighscoresNationDataModelTransferObject ToTransferObject()
        {
            return new HighscoresNationDataModelTransferObject()
                   {
                       Nation = Nation,
                       Contribution = Contribution,
                       Scores = Scores.Select(i => i.ToTransferObject()).ToList()
                   };
        }

        /// <summary>
        /// Hands out the live Scores list, so a caller holding it sees the rows that each later
        /// Update refills.
        /// </summary>
        public List<HighscoreNationDataModel> ItemDataList
        {
            get { return Scores; }
        }

        public int Count
        {
            get { return Scores.Count; }
        }
    }
}
