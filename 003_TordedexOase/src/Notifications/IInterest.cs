/*
 * Describes a registration of interest in a note type, carrying a target, its context and an
 * InterestType that says how it is handled.
 */
using System;
using Tordedex.Oase.Core;

namespace Tordedex.Oase.Notifications
{
    public enum InterestType
    {
        Delegate,
        Command,
        AsTrigger,
        ExecuteSynchronous
    }

    public interface IInterest<out TContext> : IOaseObject
    {
        InterestType Type { get; }

        object Target { get; }
        object NoteType { get; }
        TContext Context { get; }
    }
}
