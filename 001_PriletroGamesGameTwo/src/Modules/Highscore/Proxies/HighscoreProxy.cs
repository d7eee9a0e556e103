using System.Collections.Generic;
using Priletro.Games.GameTwo.Modules.Highscore.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Constants;
using UnityEngine;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Highscore.Proxies
{
    [FactoryEntry(identifierValue: MainContextIdentifier.Main)]
    public class HighscoreProxy : BaseProxy
    {
        #region Constructors (1) 

        public HighscoreProxy(MainContext context) : base(context)
        {
        }

        public HighscoreProxy(MainContext context, string name) : base(context, name)
        {
        }

    #endregion Constructors

    #region Initializations (1) 

        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (base.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            this.ViewModel = new HighscoreViewModel();

            // Laden der HighScores vom JSON-File
            TextAsset jsonText =
                Resources.Load<TextAsset>(Resourcen.HIGHSCOREJSON);
            if (jsonText != null)
            {
                this.ViewModel = JsonDataLoader.LoadHighscores(jsonText.text);
                Debug.Log($"Add ViewModel with data.");
            }
            else
            {
                this.ViewModel = new HighscoreViewModel();
                this.ViewModel.Highscore = new List<HighscoreEntry>();
                this.ViewModel.Highscore.Add(new HighscoreEntry(){ PlayerName = "BLA", Points = 10});
                Debug.LogError($"Can't find highscore file:  '{Resourcen.HIGHSCOREJSON}'");
            }

            return this;
        }

    #endregion Initializations 
        #region Properties (1) 

        public HighscoreViewModel ViewModel { get; protected set; }

    #endregion Properties 
    }
}
