/*
 * Reports elapsed seconds and, once initialized and subscribed, pushes them to Tick handlers from
 * a thread-pool timer. The timer starts only after Initialize has run and at least one handler
 * exists, whichever happens last.
 */
using System;
using System.Threading;

namespace Tordedex.Library.Utils
{
	public class TimerClock : IClock 
	{
		#region Events
		public event ClockTickEventHandler Tick 
		{
			add { _tick += value; if (IsInitialized) StartTimer(); }
			remove { _tick -= value; }
		}
		
		private event ClockTickEventHandler _tick;
		#endregion
		
		private DateTimeOffset _startTime;
		private DateTimeOffset _pauseTime;
		
		private System.Threading.Timer _timer;
		
		private bool _pause;
		private TimeSpan _pauseDuration;
		
		private bool IsInitialized { get; set; }
		
		/// <summary>
		/// Seconds since Initialize minus finished pauses: started 10 s ago with 3 s of pause gives
		/// 7.0. During a pause the value keeps growing, but no ticks are sent.
		/// </summary>
		public float Time { get { return (float)(DateTimeOffset.Now - _startTime - _pauseDuration).TotalMilliseconds / 1000f; } }
		
		#region Interface
		
		public void Initialize() 
		{
			if (IsInitialized) return;
			IsInitialized = true;
			_startTime = DateTimeOffset.Now;
			StartTimer();
		}
		
		public void Stop()
		{
			if (_timer == null) return;
			_timer.Dispose();
		}
		
		public void Pause() 
		{ 
			_pause = !_pause;
			if (_pause) _pauseTime = DateTimeOffset.Now;
			else _pauseDuration += DateTimeOffset.Now - _pauseTime;
		}
		
		#endregion
		
		#region Private
		
		private void StartTimer()
		{
			if (_tick == null) return;
			
			// already initialized
			if (_timer != null) return;
			// Fires at once and then every millisecond; the local copy of _tick keeps a concurrent
			// remove from nulling it between check and call.
			_timer = new System.Threading.Timer((state) => {
			                   	var tick = _tick;
			                   	if (!_pause && tick != null) tick(Time);
			                   }, this, 0, 1);
		}
		
		#endregion
	}
}
