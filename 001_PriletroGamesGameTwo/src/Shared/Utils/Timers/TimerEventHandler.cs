/*
 * Signature of the ITimer events; handlers get the timer that raised them.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.Timers
{
    public delegate void TimerEventHandler(ITimer timer);
}
