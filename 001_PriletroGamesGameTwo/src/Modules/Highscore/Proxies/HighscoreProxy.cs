/*
 * Exposes a highscore view model through a proxy tied to the main context. Initialize builds the
 * view model once, after base initialization, and returns the proxy itself.
 */
using Priletro.Games.GameTwo.Modules.Highscore.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Highscore.Proxies
{
    [FactoryEntry(contextIdentifier: MainContextIdentifier.Main)]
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
            // When the base check reports an earlier initialization, return at once so the
            // existing view model is kept, not replaced.
            if (base.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Until Initialize runs, ViewModel stays null.
            this.ViewModel = new HighscoreViewModel();

            return this;
        }

    #endregion Initializations 
        #region Properties (1) 

        /// <summary>
        /// Only this class and subclasses can set it.
        /// </summary>
        public HighscoreViewModel ViewModel { get; protected set; }

    #endregion Properties 
    }
}
