/*
 * Persists the player's chosen ambassador in Unity PlayerPrefs and mirrors it into the shared
 * GameStats singleton. Initialize builds the view model from the stored choice.
 * AmbassadorsMediator later calls LoadAmbassador when its route is entered and SaveAmbassador
 * whenever the UI reports a new selection, so the stored preference and
 * GameStats.Instance.Ambassador both follow the latest pick.
 */
using Priletro.Games.GameTwo.Modules.Ambassadors.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Proxies;
using System;
using UnityEngine;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Ambassadors.Proxies
{
    /// <summary>
    /// Defines the <see cref="AmbassadorsProxy" />.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class AmbassadorsProxy : BaseProxy
    {
        #region Fields

        /// <summary>
        /// PlayerPrefs key under which the ambassador is stored as its integer enum value.
        /// </summary>
        private string ambassadorKey = "ambassador";

        #endregion

        #region Constructors

        public AmbassadorsProxy(MainContext context)
            : base(context)
        {
        }

        public AmbassadorsProxy(MainContext context, String name)
            : base(context, name)
        {
        }

        #endregion

        #region Properties

        public AmbassadorsViewModel ViewModel { get; protected set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the AmbassadorsProxy instance.
        /// </summary>
        /// <param name="initSettings">Settings to initialize the proxy with.</param>
        /// <returns>Initialized proxy instance.</returns>
        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // Returns early when ValidateIsInitialized reports true, so the view model built below
            // is not replaced.
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Create view model with last selected ambassador
            ViewModel = new AmbassadorsViewModel { Ambassador = LoadAmbassador() };

            return this;
        }

        public AmbassadorTypes LoadAmbassador()
        {
            // With nothing stored, PlayerPrefs returns the default 0, which is cast to the
            // AmbassadorTypes value 0. Loading also overwrites the GameStats ambassador as a side
            // effect.
            GameStats.Instance.Ambassador = (AmbassadorTypes) PlayerPrefs.GetInt(ambassadorKey, 0);
            return GameStats.Instance.Ambassador;
        }

        public void SaveAmbassador(AmbassadorTypes ambassador)
        {
            // set and save ambassador
            GameStats.Instance.Ambassador = ambassador;
            PlayerPrefs.SetInt(ambassadorKey, (int)ambassador);
        } 

        #endregion
    }
}
