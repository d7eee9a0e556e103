/*
 * Signature of a clock's Tick; UnityClock passes Unity's real time since startup in seconds.
 */
namespace Tordedex.Library.Utils
{
	public delegate void ClockTickEventHandler(float time);
}
