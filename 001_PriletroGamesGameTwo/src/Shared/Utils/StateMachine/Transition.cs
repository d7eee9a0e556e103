/*
 * Plain record of one edge: from StartState, Trigger leads to EndState.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine
{

    public class Transition<TState, TTrigger>
    {
        public TState StartState, EndState;
        public TTrigger Trigger;

        public Transition(TState startState, TTrigger trigger, TState endState)
        {
            StartState = startState;
            EndState = endState;
            Trigger = trigger;
        }

        public override string ToString()
        {
            // The trigger is printed first, then the start and end states, with Unity rich-text
            // bold and italic tags for the console log.
            return string.Format("(<b><i>{1}</i></b>) : <b>{0}</b>  --> <b>{2}</b>", StartState, Trigger, EndState);
        }
    }
}
