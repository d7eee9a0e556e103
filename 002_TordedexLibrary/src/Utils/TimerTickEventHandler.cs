/*
 * Signature of a library timer's tick, handing over the Timer.TimerObject that ticked.
 */
namespace Tordedex.Library.Utils
{
	public delegate void TimerTickEventHandler(Timer.TimerObject timer);
}
