namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine
{
    /// <summary>
    /// A state of a StateMachine: OnEnter when it becomes the current state, Execute on every
    /// update while it is, OnExit when the machine leaves it.
    /// </summary>
    public interface IState
    {
        void OnEnter();
        void OnExit();
        void Execute();
    }
}
