/*
 * Holds one highscore list as a data model and lends that same list to callers through
 * IListDataProvider. Update rebuilds it from a transfer object, while Clone and ToTransferObject
 * copy or convert it entry by entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// A highscore list (personal or friends), one entry per run.
    /// </summary>
    public class HighscoresDataModel : BaseDataModel<HighscoresDataModelTransferObject, HighscoresDataModel>, IListDataProvider<HighscoreDataModel>
    {
        private List<HighscoreDataModel> _scores;

        public HighscoresDataModel(MainContext context)
            : base(context)
        {
            // An empty list from the start lets Update clear it and Count read it before any data
            // arrives.
            Scores = new List<HighscoreDataModel>();
        }

        #region Properties
        public List<HighscoreDataModel> Scores
        {
            get { return _scores; }
            set { SetProperty("Scores", ref _scores, value); }
        }
        #endregion Properties

        /// <summary>
        /// Clearing first makes the list match the transfer object exactly, e.g. three old scores
        /// and two incoming leave two; a null transferObject.Scores throws in the foreach.
        /// </summary>
        protected override void Update(HighscoresDataModelTransferObject transferObject, Action disableChangeLogging)
        {
            Scores.Clear();
            foreach (HighscoreDataModelTransferObject element in transferObject.Scores)
            {
                HighscoreDataModel dataModel = new HighscoreDataModel(Context);
                dataModel.Update(element);
                Scores.Add(dataModel);
            }

            // The list is refilled in place, so the Scores setter never runs; the Scores change
            // entry is added here directly, with that one list as both old and new value.
            _changedProperties.Add(new ChangedPropertyEntry()
                                   {
                                       PropertyName = "Scores",
                                       Model = this,
                                       OldValue = Scores,
                                       NewValue = Scores
                                   });
        }

        /// <summary>
        /// Gives the copy its own new list, filled with a clone of each entry.
        /// </summary>
        public override IDataModel<HighscoresDataModelTransferObject, HighscoresDataModel> Clone()
        {
            return new HighscoresDataModel(Context)
                   {
                       Scores = Scores.Select(i => (HighscoreDataModel)i.Clone()).ToList()
                   };
        }

        public override HighscoresDataModelTransferObject ToTransferObject()
        {
            return new HighscoresDataModelTransferObject()
                   {
                       Scores = Scores.Select(i => i.ToTransferObject()).ToList()
                   };
        }

        /// <summary>
        /// Returns the Scores list itself, not a copy, so changes made through it change this
        /// model.
        /// </summary>
        public List<HighscoreDataModel> ItemDataList
        {
            get { return Scores; }
        }

        public int Count
        {
            get { return Scores.Count; }
        }
    }
}
