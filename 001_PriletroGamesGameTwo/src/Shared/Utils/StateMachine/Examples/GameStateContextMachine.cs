/*
 * Example wiring of the context state machine: GameContext is the object shared with every state,
 * and GameStateContextMachine starts in Start and declares the allowed moves between Start,
 * Running, Pause and End.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    /* Basic Context Object passed between states */
    public class GameContext
    {
        private int msgCount;

        /// <summary>
        /// msgCount starts at 0, so the first message reads Msg Nr. 0 and each call adds one.
        /// </summary>
        public void PrintSomething(string msg)
        {
            UnityEngine.Debug.Log(string.Format("Msg Nr. {0} : {1}", msgCount, msg));
            msgCount++;
        }
    }

    public class GameContextTriggerArgs
    {
    }

    public class GameStateContextMachine : AbstractStateMachine<GameContextState, GameContextTrigger, GameContext, GameContextTriggerArgs>
    {

        public GameStateContextMachine(GameContext context, string name) : base(context, name)
        {
        }

        protected override GameContextState GetStartState() 
        {
            return GameContextState.Start;
        }

        /// <summary>
        /// A trigger not listed for the current state is refused: for example, EndGame while in
        /// Pause makes Trigger return false and leaves the state as it is.
        /// </summary>
        protected override void ConfigureStateMachine()
        {
            /* Start triggers */
            AddTransition(GameContextState.Start, GameContextTrigger.StartGame, GameContextState.Running);

            /* Running triggers */
            AddTransition(GameContextState.Running, GameContextTrigger.PauseGame, GameContextState.Pause);
            AddTransition(GameContextState.Running, GameContextTrigger.EndGame, GameContextState.End);

            /* Pause */
            AddTransition(GameContextState.Pause, GameContextTrigger.StartGame, GameContextState.Running);

            /* End */
            AddTransition(GameContextState.End, GameContextTrigger.StartGame, GameContextState.Start);
        }
    }
}
