namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    public class StateMachine<TState, TTrigger> where TState : struct where TTrigger : struct
    {
        public bool Logging = true;

        private readonly List<TState> _states;
        private readonly List<TTrigger> _triggers;

        private List<Transition<TState, TTrigger>> _transistions;

        private TState _startState;
        private TState currentState;
        private IState _currentStateInstance;

        private Dictionary<TState, Type> _stateMap;

        private string _name = "default SM";

        public StateMachine(Dictionary<TState, Type> stateMap, List<TTrigger> triggers, TState startState, string name = "default SM" ) 
        {
            if ( !typeof(TState).IsEnum || !typeof(TTrigger).IsEnum) 
            {
                throw new ArgumentException("Either State Type or Trigger Type is no enum.");
            }

            _stateMap = stateMap;
            _triggers = triggers;
            _startState = startState;

            _states = _stateMap.Keys.ToList();
            _transistions = new List<Transition<TState, TTrigger>>();
            currentState = startState;

            _name = name;
        }

        /// <summary>
        /// Method adds a given Transition to a List of Transitions.
        /// </summary>
        /// <param name="transition">Transition to add.</param>
        public void AddTransition(Transition<TState, TTrigger> transition)
        {
            if ( ValidateTransition(transition) )
            {
                _transistions.Add(transition);
            }
            else
            {
                UnityEngine.Debug.LogError("Adding: " + transition + " failed.");
            }
        }

        /// <summary>
        /// Method adds a transition to the State Machine.
        /// </summary>
        /// <param name="startState">Start State.</param>
        /// <param name="trigger">Trigger Needed to Perform Transition.</param>
        /// <param name="endState">End State.</param>
        public void AddTransition(TState startState, TTrigger trigger, TState endState)
        {
            AddTransition(new Transition<TState, TTrigger>(startState, trigger, endState));
        }

        /// <summary>
        /// Method adds a transition from every state of the state machine.
        /// </summary>
        /// <param name="trigger">Trigger to enable Transition.</param>
        /// <param name="endState">End State.</param>
        public void AddTransitionFromAllStates(TTrigger trigger, TState endState)
        {
            foreach (TState startState in _states)
            {
                AddTransition(startState, trigger, endState);
            }
        }        

        /// <summary>
        /// Method calls the GetNext Method to find Next State and then changes the state.
        /// </summary>
        /// <param name="trigger">Trigger for Transition.</param>
        /// <returns>True when the Transition has succeeded or False if not.</returns>
        public bool Trigger(TTrigger trigger)
        {
            return Trigger(trigger, (object[])null);
        }

        public bool Trigger<T>(TTrigger trigger, T triggerArgs)
        {
            return Trigger(trigger, new object[]{ triggerArgs });
        }

        public bool Trigger<TContext, T>(TTrigger trigger, TContext context, T triggerArgs)
        {
            return Trigger(trigger, new object[] { context, triggerArgs });
        }
        
        private bool Trigger(TTrigger trigger, object[] triggerArgs)
        {
            TState? end = GetNext(trigger);

            if (end == null)return false;

            _currentStateInstance.OnExit();
            currentState = end.Value;
            
            _currentStateInstance = GetStateInstance(currentState, triggerArgs);
            _currentStateInstance.OnEnter();

            return true;
        }

        /// <summary>
        /// Calls the Execute() Method of the current State.
        /// </summary>
        public void Execute()
        {
            if(_currentStateInstance != null) {
                _currentStateInstance.Execute();
            }
        }

        /// <summary>
        /// Method searches through all Transitions to find valid target State.
        /// </summary>
        /// <param name="trigger">Trigger to start Transition.</param>
        /// <returns>Target State or NULL.</returns>
        private TState? GetNext(TTrigger trigger)
        {
            foreach (Transition<TState, TTrigger> transition in _transistions)
            {
                if (transition.Trigger.Equals(trigger) && transition.StartState.Equals(currentState))
                {
                    SmLog(transition.ToString());
                    return transition.EndState;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks whether a given transition is part of the StateMachine.
        /// </summary>
        /// <param name="transition">Transition to validate.</param>
        /// <returns>Wheter it is a valid transition or not.</returns>
        private bool ValidateTransition(Transition<TState, TTrigger> transition)
        {
            if (TransitionAlreadyExists(transition))
            {
                UnityEngine.Debug.LogError(transition + " already exists/multiple triggers for one state.");
                return false;
            }
            if (!_states.Contains(transition.StartState) ||
                !_states.Contains(transition.EndState) ||
                !_triggers.Contains(transition.Trigger))
            {
                UnityEngine.Debug.LogError(transition + " not valid. State or Trigger not in Configuration.");
                return false;
            }
            return true;
        }

        private bool TransitionAlreadyExists(Transition<TState, TTrigger> transition)
        {
            foreach(Transition<TState, TTrigger> t in _transistions) 
            {
                if(t.StartState.Equals(transition.StartState) && t.Trigger.Equals(transition.Trigger)) {
                    return true;
                }
            }
            return false;
        }

        private void PrintAllStates()
        {
            foreach (TState state in _states)
            {
                UnityEngine.Debug.Log(state);
            }
        }

        private void PrintAllTriggers() 
        {
            foreach(TTrigger trigger in _triggers) 
            {
                UnityEngine.Debug.Log(trigger);
            }
        }  

        /// <summary>
        /// Method starts the SM by retreiving an State Instance of the
        /// Start State and passing the context to it.
        /// Method calls the OnEnter() Method of the Start State obj.
        /// </summary>
        /// <typeparam name="TContext">Context Object Type.</typeparam>
        /// <param name="context">Context Object.</param>
        public void StartStateMachine<TContext>(TContext context)
        {
            _currentStateInstance = GetStateInstance(_startState, new object [] { context });
            _currentStateInstance.OnEnter();
        }
        
        public void StartStateMachine()
        {
            _currentStateInstance = GetStateInstance(_startState, null);
            _currentStateInstance.OnEnter();
        }

        private IState GetStateInstance(TState state, object[] triggerArgs = null) 
        {
            if(triggerArgs == null) {
                return (IState)Activator.CreateInstance(GetStateType(state));
            }
            
            IState stateInstance;

            try 
            {
                stateInstance = (IState)Activator.CreateInstance(GetStateType(state), triggerArgs);
            } 
            catch( MissingMethodException ) 
            {
                string triggerString = string.Empty;
                UnityEngine.Debug.Log("TriggerArgs Size = " + triggerArgs.Length);
                foreach(object o in triggerArgs) {
                    triggerString += o.GetType() + "  ";
                }
                
                UnityEngine.Debug.LogError(string.Format(
                    "<b>{2}</b> No Constructer for State <i>{0}</i> found with Trigger Args ( {1}). Trying to use default Constructor instead.",
                    currentState,
                    triggerString, 
                    _name
                    ));
                stateInstance = (IState)Activator.CreateInstance(GetStateType(state));
            }   
            return stateInstance;
        }
        
        /// <summary>
        /// Method looks up State Type in Stat Map.
        /// </summary>
        /// <param name="state">State to look up in Dict.</param>
        /// <returns>Type of State.</returns>
        private Type GetStateType(TState state)
        {
            if(!_stateMap.ContainsKey(state)) {
                UnityEngine.Debug.LogError("No StateBehaviour Class for State " + state + " found.");
            }
            return _stateMap[state];
        }

        /// <summary>
        /// method calls the UnityEngine.Debug.Log() Method.
        /// </summary>
        /// <param name="msg">Debug Message</param>
        private void SmLog(string msg)
        {
            if (Logging)
            {
                UnityEngine.Debug.Log("<b>" + _name + "</b>: " + msg);
            }
        }
    }
}
