/*
 * Shows match results in a fixed list of MatchResultUi rows, where row i displays match i and rows
 * past the match count are hidden. It redraws on each assignment of MatchResultsData. After
 * Initialize, it also redraws whenever that model raises ModelChanged, with the redraw passed
 * through Synchronize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Welcome.Ui
{
    public class EuroResultsUi : BaseUi
    {
        public List<MatchResultUi> MatchResultUis;
        public EuroMatchesDataModel _matchResultsData;

        public EuroResultsUi()
        {
        }

        public EuroMatchesDataModel MatchResultsData
        {
            get => _matchResultsData;
            set
            {
                // Assigning redraws immediately, so MatchResultUis must already be filled in.
                _matchResultsData = value;
                UpdateUi();
            }
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) return;
            base.Initialize(context);

            // The model must be assigned before Initialize. The handler is attached to the model
            // held at this moment, so a model assigned later is redrawn on assignment but its
            // ModelChanged is not watched.
            _matchResultsData.ModelChanged += (sender, evt) => Synchronize(() =>
            {
                UpdateUi();
            });
            UpdateUi();
        }

        public void UpdateUi()
        {
            for (int i = 0; i < MatchResultUis.Count; i++)
            {
                var matchResultUi = MatchResultUis[i];
                // Example: with 5 rows and 3 matches, rows 0 to 2 show matches and rows 3 and 4
                // are hidden; with 2 rows and 3 matches, the third match is not shown.
                if (i >= MatchResultsData.Matches.Count)
                {
                    matchResultUi.gameObject.SetActive(false);
                }
                else
                {
                    matchResultUi.gameObject.SetActive(true);
                    var result = MatchResultsData.Matches[i];
                    matchResultUi.UpdateUi(result);
                }
            }
        }
    }
}
