namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Base Class for a State Machine.
    /// <exception cref="System.ArgumentException">Thrown when TState and/or
    /// TTrigger are not Enum Types.</exception>
    /// </summary>
    /// <typeparam name="TState"> Enum Type of State </typeparam>
    /// <typeparam name="TTrigger"> Enum Type of Trigger </typeparam>
    public abstract class AbstractStateMachine<TState, TTrigger, TTriggerArgs> where TState : struct where TTrigger : struct
    {
        protected StateMachine<TState, TTrigger> sm;

        /// <summary>
        /// The Method returns the Start State for this StateMachine.
        /// It is used in the CreateStateMachine Method.
        /// </summary>
        /// <returns>Start State for StateMachine.</returns>
        protected abstract TState GetStartState();
        
        /// <summary>
        /// Method for configuring the StateMachine.
        /// Override in derived classes.
        /// </summary>
        protected abstract void ConfigureStateMachine();

        protected AbstractStateMachine(string name)
        {
            CreateStateMachine(name);
            ConfigureStateMachine();
        }

        public bool Logging
        {
            get { return sm.Logging; }
            set { sm.Logging = value; }
        }

        public void StartStateMachine()
        {
            sm.StartStateMachine();
        }

        protected void AddTransition(TState startState, TTrigger trigger, TState endState)
        {
            sm.AddTransition(startState, trigger, endState);
        }

       /// <summary>
        /// Public Method to call Trigger on the encapsulated sm.
        /// </summary>
        /// <param name="trigger">Trigger to Trigger .</param>
        public bool Trigger(TTrigger trigger)
        {
            return sm.Trigger(trigger);
        }

        /// <summary>
        /// Method calls the Trigger Methods and passes it with
        /// Trigger Args.
        /// </summary>
        /// <param name="trigger">Trigger</param>
        /// <param name="triggerArgs">Trigger Args</param>
        public bool Trigger(TTrigger trigger, TTriggerArgs triggerArgs)
        {
          return sm.Trigger<TTriggerArgs>(trigger, triggerArgs);
        }

        /// <summary>
        /// Method calls the Execute Method of the StateMachine which
        /// calls the Execute Method of the State.
        /// </summary>
        public void Execute()
        {
            sm.Execute();
        }

        /// <summary>
        /// Method creates the StateMachine by calling the necessary methods.
        /// </summary>
        protected void CreateStateMachine(string name)
        {
            Dictionary<TState, Type> stateMap = CreateStateMap();
            List<TTrigger> triggerList = CreateTriggerList();
            
            TState startState = GetStartState();
            
            sm = new StateMachine<TState, TTrigger>(stateMap, triggerList, startState, name); 
        }
        
        /// <summary>
        /// Goes over all State declarations and parses the attribute (if given).
        /// </summary>
        /// <returns>Dictionary of States and their State Type.</returns>
        protected virtual Dictionary<TState, Type> CreateStateMap()
        {
            Dictionary<TState, Type> stateMap = new Dictionary<TState, Type>();
            IEnumerable<TState> stateValues = EnumUtils.GetValues<TState>();

            foreach(TState stateValue in stateValues) {
                object[] att = stateValue.GetType().GetField(stateValue.ToString())
                    .GetCustomAttributes(typeof(StateForAttribute),
                    false);

                if(att.Any()) {
                    Type t = (att.First() as StateForAttribute).Type;
                    stateMap.Add(stateValue, t);
                }
            }
            return stateMap;
        }
        
        /// <summary>
        /// Creates the TriggerList.
        /// </summary>
        /// <returns>List of all Triggers Types.</returns>
        protected virtual List<TTrigger> CreateTriggerList()
        {
            IEnumerable<TTrigger> values = EnumUtils.GetValues<TTrigger>();
            return values.ToList();
        }
    }

    /// <summary>
    /// Base Class for a State Machine which is being used with an Context Object.
    /// </summary>
    public abstract class AbstractStateMachine<TState, TTrigger, TContext, TTriggerArgs> : AbstractStateMachine<TState, TTrigger, TTriggerArgs>
        where TState : struct where TTrigger : struct
    {

        protected TContext Context;

        protected AbstractStateMachine(TContext context, string name)
            : base(name)
        {
            Context = context;
            CreateStateMachine(name);
            ConfigureStateMachine();
        }
       
        /// <summary>
        /// Public Method to call Trigger on the encapsulated sm with the Context Object.
        /// </summary>
        /// <param name="trigger">Trigger to Trigger .</param>
        new public bool Trigger(TTrigger trigger)
        {
            return sm.Trigger(trigger, Context);
        }

        /// <summary>
        /// Method calls the Trigger Methods and passes it with the
        /// Context Object and Trigger Args.
        /// </summary>
        /// <param name="trigger">Trigger</param>
        /// <param name="triggerArgs">Trigger Args</param>
        new public bool Trigger(TTrigger trigger, TTriggerArgs triggerArgs)
        {
            return sm.Trigger<TContext, TTriggerArgs> (trigger, Context, triggerArgs);
        }

        /// <summary>
        /// The Method starts the StateMachine in its Start State
        /// and passes the Context Object to it.
        /// </summary>
        new public void StartStateMachine()
        {
            sm.StartStateMachine<TContext>(Context);
        }        
    }
}
