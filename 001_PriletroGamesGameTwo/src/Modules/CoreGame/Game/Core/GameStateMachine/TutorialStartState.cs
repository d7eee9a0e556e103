/*
 * Starts a tutorial run: disables pause, marks the run type as Tutorial, starts the track
 * generator with track list 0 and initializes the game. It then shows the tutorial UI from the
 * main canvas and tells the controller the tutorial started. On exit it hides that UI and reports
 * that the tutorial descriptions are finished.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    internal class TutorialStartState : BaseGameState
    {
        /// <summary>
        /// Fetched in OnEnter and reused in OnExit, so OnExit depends on OnEnter having run first.
        /// </summary>
        private TutorialUi tutorialUi;

        public TutorialStartState(GameController context) : base(context)
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Context.OnPauseDisabled();
            GameStats.Instance.RunType = RunTypes.Tutorial;
            Context.StartTrackGenerator(0);
            Context.InitializeGame();
            tutorialUi = MainComponent.GetInstance().MainCanvas.GetUi<TutorialUi>(RouteTypes.Tutorial);
            tutorialUi.Show();
            Context.OnTutorialStarted();
        }

        public override void OnExit()
        {
            tutorialUi.Hide();
            Context.OnTutorialDescriptionsFinished();
        }
    }
}
