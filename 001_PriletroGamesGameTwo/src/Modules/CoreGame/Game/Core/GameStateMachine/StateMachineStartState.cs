/*
 * Does nothing beyond the base state's OnEnter; it has no execute, exit or timer logic of its own.
 */
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    internal class StateMachineStartState : BaseGameState
    {
        public StateMachineStartState(GameController context)
            : base(context)
        { }

        public override void OnEnter()
        {
            base.OnEnter();
        }
    }
}
