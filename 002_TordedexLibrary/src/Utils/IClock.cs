namespace Tordedex.Library.Utils
{
	/// <summary>
	/// A source of ticks that drives the Timer system.
	/// </summary>
	public interface IClock
	{
		event ClockTickEventHandler Tick;

		void Initialize();
		void Stop();
		void Pause();
	}
}
