using System;

namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine
{
    /// <summary>
    /// Marks a value of a state enum with the IState class the machine creates for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StateForAttribute : Attribute
    {
        public StateForAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
