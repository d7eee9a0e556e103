/*
 * Base classes for states that StateMachine creates by reflection; the context variant stores the
 * context passed to its constructor for use in the hooks.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine 
{
    public abstract class BaseState<TTriggerArgs> : IState
    {
        public string Name;
        
        protected BaseState(TTriggerArgs args) {}
        protected BaseState() {}

        /// <summary>
        /// Empty defaults, so a state overrides only the hooks it needs.
        /// </summary>
        public virtual void Execute(){}
        public virtual void OnEnter(){}
        public virtual void OnExit(){}
    }

    public abstract class BaseState<TContext, TTriggerArgs> : BaseState<TTriggerArgs>
    {
        protected TContext Context;

        protected BaseState(TContext context)
        {
            Context = context;
        }
        
        protected BaseState(TContext context, TTriggerArgs args)
        {
            Context = context;
        }
    }
}
