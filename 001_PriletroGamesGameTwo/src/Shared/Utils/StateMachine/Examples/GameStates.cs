/*
 * Example states without a context that log straight to the Unity console; the machine builds them
 * with the parameterless constructor unless a trigger supplies arguments.
 */
using UnityEngine;


namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    public class RunningStateTriggerArgs : GameTriggerArgs
    {
        public string PringMsg;
        public int WaitingFrames;
    }

    public class BaseGameState : BaseState<GameTriggerArgs>
    {
    }

    /** States **/

    public class StartState : BaseGameState
    {
        public override void OnEnter()
        {
            Debug.Log("Initializing Game..");
        }
    }

    public class RunningState : BaseGameState
    {
        private string printMsg;
        private int waitingFrames;
        private int frames;

        /// <summary>
        /// Used when a trigger brings no arguments, or when none of the other constructors matches
        /// them.
        /// </summary>
        public RunningState()
            : base()
        {
            Debug.Log("Running State with Default Values");
            printMsg = "Default Msg";
            waitingFrames = 30;
        }

        public RunningState(RunningStateTriggerArgs args)
            : base()
        {
            printMsg = args.PringMsg;
            waitingFrames = args.WaitingFrames;
        }

        public override void OnEnter()
        {
            Debug.Log("Game has started.");
        }

        /// <summary>
        /// frames starts at 0, so with the default 30 it logs on calls 0, 30 and 60, and with
        /// WaitingFrames 1 from the test it logs on every call.
        /// </summary>
        public override void Execute()
        {
            if (frames % waitingFrames == 0)
                Debug.Log("Game is Running: " + printMsg);
            frames++;
        }
    }

    public class PauseState : BaseGameState
    {
        public override void OnEnter()
        {
            Debug.Log("Game has paused.");
        }
    }

    public class EndState : BaseGameState
    {
        public override void OnEnter()
        {
            Debug.Log("Game has ended.");
        }

        /// <summary>
        /// Called by StateMachine when a trigger moves away from this state, before the next state
        /// is entered.
        /// </summary>
        public override void OnExit()
        {
            Debug.Log("..cleaning stuff..");
        }
    }
}
