/*
 * Example states for the context machine; each writes through the shared GameContext, so its
 * message counter keeps counting across all of them, and which constructor runs depends on the
 * arguments the machine passes.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{

    public class RunningContextTriggerArgs : GameContextTriggerArgs
    {
        public string PringMsg;
        public int WaitingFrames;
    }

    /// <summary>
    /// Both constructors forward to BaseState so the context is stored; the second one lets
    /// subclasses be built from a context plus trigger args.
    /// </summary>
    public class BaseGameContextState : BaseState<GameContext, GameContextTriggerArgs>
    {
        public BaseGameContextState(GameContext context) : base(context)
        {
        }

        public BaseGameContextState(GameContext context, GameContextTriggerArgs args)
            : base(context, args)
        {
        }  
    }

    public class StartContextState : BaseGameContextState
    {
        public StartContextState(GameContext context) : base(context)
        {
        }

        public override void OnEnter()
        {
            Context.PrintSomething("Initializing Game..");
        }
    }

    /// <summary>
    /// Entered through a trigger carrying the context and RunningContextTriggerArgs, the second
    /// constructor runs; with the context alone, the first supplies the defaults.
    /// </summary>
    public class RunningContextState : BaseGameContextState
    {
        private string printMsg;
        public int waitingFrames;
        private int frames;

        public RunningContextState(GameContext context) : base(context)
        {
            Debug.Log("Using Running State with default values.");
            printMsg = "default Msg";
            waitingFrames = 10;
        }

        public RunningContextState(GameContext context, RunningContextTriggerArgs args)
            : base(context, args)
        {
            printMsg = args.PringMsg;
            waitingFrames = args.WaitingFrames;
        }

        public override void OnEnter()
        {
            Context.PrintSomething("Game has started.");
        }

        /// <summary>
        /// frames starts at 0, so the first call prints; with waitingFrames 10 it prints on calls
        /// 0, 10, 20 and so on, and with 1 on every call.
        /// </summary>
        public override void Execute()
        {
            if (frames % waitingFrames == 0)
            {
                Context.PrintSomething(printMsg);
            }
            frames++;
        }
    }

    public class PauseContextState : BaseGameContextState
    {

        public PauseContextState(GameContext context)
            : base(context)
        {
        }

        public override void OnEnter()
        {
            Context.PrintSomething("Game has paused.");
        }
    }

    public class EndContextState : BaseGameContextState
    {

        public EndContextState(GameContext context) : base(context)
        {
        }

        public override void OnEnter()
        {
            Context.PrintSomething("Game has ended.");
        }

        /// <summary>
        /// Called by StateMachine before the next state's instance is created and entered.
        /// </summary>
        public override void OnExit()
        {
            Context.PrintSomething("..cleaning stuff..");
        }
    }
}
