/*
 * Runs the end-of-game overlay. It shows play time and, for normal runs while online, submits a
 * highscore and shows the player's nation contribution. The contribution display refreshes each
 * time the backend updates the highscore model. Cancel goes to the game controller, and ending a
 * tutorial routes to the lobby or to Facebook login. The controller is located lazily on the first
 * `On` call.
 */
using System;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Mediators;
using UnityEngine;
using Tordedex.Oase.Data;
using Tordedex.Oase.Reflections;
using Object = UnityEngine.Object;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class GameResultUiMediator : AbstractUiMediator<GameEndUi>
    {
        private GameController _gameController;
        private HighscoreDataModel _dataModel;

        public GameResultUiMediator(MainContext context)
            : base(context)
        {
        }

        public GameResultUiMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public GameResultUiMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        /// <summary>
        /// Both properties query their proxies on every read, so they always reflect the current
        /// login and connection state.
        /// </summary>
        private bool IsLoggedIn => Context.GetProxy<FacebookApiProxy>().IsLoggedIn();
        private bool IsOffline => Context.GetProxy<BackendProxy>().IsOffline;

        public override Tordedex.Oase.Mediators.IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(
            object initSettings)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Opened as an overlay nested within the current route, not as a replacement screen.
            IsOverlay = true;
            IsNestedRouteTarget = true;

            Ui.Cancel += UiOnCancel;
            Ui.EndTutorial += Ui_EndTutorial;
            return this;
        }

        private void Ui_EndTutorial()
        {
            // This overlay is closed first. The player then goes to the lobby if offline or
            // already logged in, and otherwise to Facebook login.
            ExecuteRoute(RouteTypes.Close);

            if (Context.GetProxy<BackendProxy>().IsOffline || Context.GetProxy<FacebookApiProxy>().IsLoggedIn())
                
            {
                ExecuteRoute(RouteTypes.Lobby);
            }
            else
            {
                ExecuteRoute(RouteTypes.FacebookLogin);
            }
        }

        private void UiOnCancel()
        {
            // Depends on `On` having run at least once, since that is where `_gameController` is
            // assigned.
            _gameController.CancelGame();
        }

        public override bool On(RouteEventArgs routeEvent)
        {
            // Only the minutes and seconds parts of the duration are formatted. For example, a
            // duration of 125 seconds shows as "2:05".
            Ui.PlayTime = TimeSpan.FromSeconds(GameStats.Instance.Score.Duration).ToString(@"m\:ss");
            bool result = base.On(routeEvent);
            
            // Highscore handling runs only for normal runs with a backend connection. Tutorial
            // runs while online touch neither branch, so the nation contribution UI keeps its
            // previous state.
            if (RunTypes.Normal == GameStats.Instance.RunType && !IsOffline)
            {
                _dataModel = Context.GetProxy<CoreGameProxy>().GetHighscoreDataModel();
                Context.GetProxy<BackendProxy>().CreateHighscore(_dataModel);
                // The handler is attached after `CreateHighscore` has been called on the model.
                // Later backend updates then refresh the contribution view through
                // `HighscoreModelChanged`.
                _dataModel.ModelChanged += HighscoreModelChanged;

                Ui.IsLoggedIn = IsLoggedIn;
            
                if (!IsLoggedIn)
                {
                    Ui.NationContributionUi.NotLoggedIn();
                }
                else
                {
                    var nationFlagSprite =
                        MainCanvas.GetNationFlagSprite(Context.GetProxy<FacebookApiProxy>().FacebookProfile.Nation);
                    Ui.NationContributionUi.LoggedIn(nationFlagSprite);
                }

                // Shows the limit state the model holds right now. `HighscoreModelChanged`
                // refreshes it once the backend responds.
                Ui.NationContributionUi.LimitReached(_dataModel.NationContributionLimitReached, _dataModel.MaxContributionCount);
                
                Debug.Log(_dataModel);
            }
            else if (IsOffline)
            {
              Ui.NationContributionUi.NotLoggedIn();  
            }
            

            if (null == _gameController)
            {
                _gameController = Object.FindObjectOfType<GameController>();
            }

            return result;
        }

        private void HighscoreModelChanged(object sender, DataModelChangedEvent<HighscoreDataModel> evt)
        {
            // Guests see no contribution values, so model changes are ignored while not logged in.
            if (!IsLoggedIn)
            {
                return;
            }

            Synchronize(() =>
            {
                // The share is the contribution divided by the score. For example, 250 of 1000
                // gives 0.25. A score of 0 yields 0 instead of dividing.
                Ui.UpdateNationContribution(_dataModel.NationContribution,
                    (_dataModel.Score == 0) ? 0 : ((float)_dataModel.NationContribution / _dataModel.Score));
                Ui.NationContributionUi.LimitReached(_dataModel.NationContributionLimitReached,
                    _dataModel.MaxContributionCount);
            });

        }
    }
}
