/*
 * Keeps an ordered list of EuroMatchDataModel items and rebuilds it from an
 * EuroMatchesDataTransferObject. Update refills the existing list in place with one new model per
 * incoming element. Clone copies each item through that item's own Clone, and ToTransferObject
 * maps each item back to its transfer object, keeping the list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class EuroMatchesDataModel : BaseDataModel<EuroMatchesDataTransferObject, EuroMatchesDataModel>
    {
        private List<EuroMatchDataModel> _matches;

        public EuroMatchesDataModel(MainContext context)
            : base(context)
        {
            // Starting with an empty list lets Update, Clone, ToTransferObject and ToString use
            // Matches without a null check.
            Matches = new List<EuroMatchDataModel>();
        }

        #region Properties
        public List<EuroMatchDataModel> Matches
        {
            get { return _matches; }
            set { SetProperty("Matches", ref _matches, value); }
        }
        #endregion Properties

        protected override void Update(EuroMatchesDataTransferObject transferObject, Action disableChangeLogging)
        {
            // Logs the incoming transfer object at Unity warning level before the list is rebuilt.
            Debug.LogWarning(transferObject);
            // The existing list instance is cleared and refilled rather than replaced, so the
            // Matches setter never runs here. The entry added below records the change by hand,
            // with the same list as both old and new value.
            Matches.Clear();
            foreach (EuroMatchDataTransferObject element in transferObject.Matches)
            {
                EuroMatchDataModel dataModel = new EuroMatchDataModel(Context);
                dataModel.Update(element);
                Matches.Add(dataModel);
            }
            _changedProperties.Add(new ChangedPropertyEntry()
                                   {
                                       PropertyName = "Matches",
                                       Model = this,
                                       OldValue = Matches,
                                       NewValue = Matches
                                   });
        }

        public override IDataModel<EuroMatchesDataTransferObject, EuroMatchesDataModel> Clone()
        {
            return new EuroMatchesDataModel(Context)
                   {
                       Matches = Matches.Select(i => (EuroMatchDataModel)i.Clone()).ToList()
                   };
        }

        public override EuroMatchesDataTransferObject ToTransferObject()
        {
            return new EuroMatchesDataTransferObject()
                {
                    Matches = Matches.Select(i => i.ToTransferObject()).ToList()
                };
        }

        public override string ToString()
        {
            // Joins each match's ToString with commas; an empty list yields Matches: ''.
            return "[" + GetType().Name +
                   " Matches: '" + String.Join(",", Matches.Select(i => i.ToString()).ToArray()) + "']";
        }
    }
}
