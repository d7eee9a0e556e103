/*
 * Drives the welcome window: it shows recent match results above a list of top nations, and a
 * login button only while the Facebook profile is logged out. Initialize wires the three routable
 * buttons, subscribes to the nations highscore model and hands MatchResultsData to the results
 * view before initializing both child views. Show and every highscore model change refill the top
 * nation slots from the same NationsHighscoreData list. On each model change the results view is
 * hidden or shown, depending on whether any matches exist, and the nations block is moved to
 * match.
 */
using System;
using UnityEngine;

using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;


namespace Priletro.Games.GameTwo.Modules.Welcome.Ui
{
    
    public class WelcomeUi : WindowUi
    {

        public EuroResultsUi ResultsUi;

        public Priletro.Games.GameTwo.Modules.Highscore.Ui.TopNationsUi TopNationsUi;


        public RectTransform NationsContent;
        public RoutableButtonUi CloseButton;
        public RoutableButtonUi LoginButton;
        public RoutableButtonUi ContinueButton;

        
        public EuroMatchesDataModel MatchResultsData { get; set; }

        public HighscoresNationDataModel NationsHighscoreData { get; set; }

        /// <summary>
        /// Asks the Facebook proxy on every read, so the value reflects the login state at the time
        /// of the call rather than at initialization.
        /// </summary>
        public bool IsLoggedInToFacebook
        {
            get
            {
                return Context.GetProxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn;
            }
        }
        
        #region Public

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);
         
            // add delegates to routable buttons
            CloseButton.ExecuteRoute += UiOnExecuteRoute;
            // Login gets its own handler instead of UiOnExecuteRoute so it can close this window
            // before forwarding the route.
            LoginButton.ExecuteRoute += ExecuteLoginRoute;
            ContinueButton.ExecuteRoute += UiOnExecuteRoute;
            
            // hide login button if facebook is already logged in
            LoginButton.gameObject.SetActive(!IsLoggedInToFacebook);

            // subscribe nations highscore model changed event to refresh the top nations
            NationsHighscoreData.ModelChanged += NationsHighscoreDataOnModelChanged;
            
            // Assigned before ResultsUi.Initialize runs; Show later reads
            // ResultsUi.MatchResultsData.Matches, so Show expects Initialize to have run first.
            ResultsUi.MatchResultsData = MatchResultsData;
            ResultsUi.Initialize(Context);
            
            TopNationsUi.Initialize(Context);
        }


        private void ExecuteLoginRoute(RoutableUi source, RouteTypes routetype, object data)
        {
            // Raises a Close route with no data first, then forwards the button's own route,
            // source and data unchanged.
            OnExecuteRoute(RouteTypes.Close, null);
            UiOnExecuteRoute(source, routetype, data);
        }

        public override void Show()
        {
            base.Show();

            // hide login button if facebook is already logged in
            LoginButton.gameObject.SetActive(!IsLoggedInToFacebook);
                        
            if (ResultsUi.MatchResultsData.Matches.Count > 0)
            {
                UpdateTopNationsUi();    
            }
        }

        #endregion


        #region Events

        private void NationsHighscoreDataOnModelChanged(object sender, Tordedex.Oase.Data.DataModelChangedEvent<HighscoresNationDataModel> evt)
        {
            // The refresh runs through the context's Synchronize rather than directly inside the
            // model's event callback.
            Synchronize(() =>
            {
                UpdateTopNationsUi();

                // With no matches the results view is hidden and the nations block moves to y =
                // -90; otherwise the results view stays visible and the block sits at y = -400,
                // keeping the current x in both cases.
                if (ResultsUi.MatchResultsData.Matches.Count <= 0)
                {
                    ResultsUi.gameObject.SetActive(false);
                    NationsContent.anchoredPosition = new Vector2(NationsContent.anchoredPosition.x, -90f);
                }
                else
                {
                    ResultsUi.gameObject.SetActive(true);
                    NationsContent.anchoredPosition = new Vector2(NationsContent.anchoredPosition.x, -400f);
                }
            });
        }

        #endregion


        #region Private methods

        private void UpdateTopNationsUi()
        {
            // Fills every slot TopNationsUi offers, not just as many as there are nations. For
            // example, 5 slots and 3 nations give slots 0 to 2 a nation and slots 3 and 4 null.
            for (var i = 0; i < TopNationsUi.ElementsUi.Length; i++)
            {
                HighscoreNationDataModel nation = null;
                if (i < NationsHighscoreData.ItemDataList.Count)
                    nation = NationsHighscoreData.ItemDataList[i];

                TopNationsUi.SetTopNation(i, nation);
            }
            TopNationsUi.Show();
        }

        #endregion

    }

}
