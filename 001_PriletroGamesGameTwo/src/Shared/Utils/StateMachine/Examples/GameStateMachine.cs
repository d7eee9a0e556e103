/*
 * Context-free example machine that starts in GameState.Start and allows five moves: StartGame
 * from Start, Pause and End, and PauseGame and EndGame from Running.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    /* Empty Trigger Args class*/
    public class GameTriggerArgs 
    {
    }
    
    public class GameStateMachine : AbstractStateMachine<GameState, GameTrigger, GameTriggerArgs>
    {
        public GameStateMachine(string name)
            : base(name)
        {
        }

        protected override GameState GetStartState() 
        {
            return GameState.Start;
        }

        /// <summary>
        /// Each state may have at most one transition per trigger; StateMachine logs an error and
        /// drops a second pair with the same start state and trigger.
        /// </summary>
        protected override void ConfigureStateMachine()
        {
            /* Start triggers */
            AddTransition(GameState.Start, GameTrigger.StartGame, GameState.Running);

            /* Running triggers */
            AddTransition(GameState.Running, GameTrigger.PauseGame, GameState.Pause);
            AddTransition(GameState.Running, GameTrigger.EndGame, GameState.End);

            /* Pause */
            AddTransition(GameState.Pause, GameTrigger.StartGame, GameState.Running);

            /* End */
            AddTransition(GameState.End, GameTrigger.StartGame, GameState.Start);
        }
    }
}
