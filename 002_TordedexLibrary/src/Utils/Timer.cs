/*
 * Runs countdown timers driven by an external IClock. Initialize must be called once, with the
 * clock and a start time, before any TimerObject can be created. On each clock tick the handler
 * copies the timer list under a lock, then handles every timer not flagged Ignore. A timer that
 * has ticked its full repetition count raises Elapsed and is removed; otherwise IsNext decides
 * whether it raises Ticked. Timers read the current time from the singleton's _tickTime, which is
 * written by Initialize and at the end of each clock tick.
 */
using System;
using System.Collections.Generic;

namespace Tordedex.Library.Utils
{
  /// <summary>
  ///   Timer system
  /// </summary>
  public class Timer
  {
    private static Timer _instance;
    private IClock _clock;

    /// <summary>
    ///   Singleton
    /// </summary>
    /// <returns></returns>
    public static Timer GetInstance()
    {
      return _instance ?? (_instance = new Timer());
    }

    /// <summary>
    ///   Create a timer
    /// </summary>
    /// <param name="interval">Interval between tick</param>
    /// <param name="repetitions">Number of tick</param>
    /// <param name="tickHandler">Tick handle</param>
    /// <param name="elapsedHandler">time handler</param>
    /// <returns>TimerObject</returns>
    public static TimerObject Create(int interval, int repetitions = 1, TimerTickEventHandler tickHandler = null, TimerTickEventHandler elapsedHandler = null)
    {
      // Passes delay 0 and autoStart false, so the handlers are attached before Start runs.
      var timer = Create(interval, repetitions, 0, false);

      if (tickHandler != null)
        timer.Ticked += tickHandler;
      if (elapsedHandler != null)
        timer.Elapsed += elapsedHandler;

      timer.Start();
      return timer;
    }

    /// <summary>
    ///   Create a timer
    /// </summary>
    /// <param name="interval"></param>
    /// <param name="repetitions"></param>
    /// <param name="delay"></param>
    /// <param name="autoStart"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">When the timer has not be initialized</exception>
    public static TimerObject Create(int interval, int repetitions = 1, int delay = 0, bool autoStart = false)
    {
      // Checked first because TimerObject.Start reads the clock time, and Initialize is what sets
      // it.
      if (!GetInstance().IsInitialized)
        throw new InvalidOperationException("The Timer must be initialized to create TimerObject.");

      var timerObject = new TimerObject(interval, repetitions, delay);

      GetInstance().Add(timerObject);

      // Without autoStart the timer is already listed, but OnTicked and OnElapsed do nothing until
      // Start is called.
      if (autoStart)
        timerObject.Start();

      return timerObject;
    }

    public bool IsInitialized { get; protected set; }

    private List<TimerObject> _timers = new List<TimerObject>();
    private float _tickTime = 0;
    private bool _pause = false;

    /// <summary>
    ///   Constructor by default
    /// </summary>
    private Timer()
    {
      _timers = new List<TimerObject>();
    }

    /// <summary>
    ///   Initialize the timer
    /// </summary>
    /// <param name="clock"></param>
    /// <param name="time"></param>
    public void Initialize(IClock clock, float time)
    {
      // Only the first call counts, so the clock is subscribed once and each clock tick is handled
      // once.
      if (IsInitialized)
        return;

      IsInitialized = true;
      _tickTime = time;
      _clock = clock;
      _clock.Tick += ClockTickHandle;
    }

    /// <summary>
    ///   Pause all timers
    /// </summary>
    /// <param name="status"></param>
    public void PauseAllTimers(bool status)
    {
      // While _pause is true the clock handler returns at once; _clock.Pause is called for either
      // value of status.
      _pause = status;
      _clock.Pause();
    }

    /// <summary>
    ///   Add a TimerObject into the list
    /// </summary>
    /// <param name="timer"></param>
    private void Add(TimerObject timer)
    {
      _timers.Add(timer);
    }

    /// <summary>
    ///   Remove a timerObject
    /// </summary>
    /// <param name="timerObject"></param>
    public void Remove(TimerObject timerObject)
    {
      // Flagging Ignore first makes the running pass skip this timer even though it is still in
      // that pass's copied array.
      timerObject.Ignore = true;
      lock (_timers)
        _timers.Remove(timerObject);
    }

    /// <summary>
    ///   Call every loop
    /// </summary>
    /// <param name="time"></param>
    private void ClockTickHandle(float time)
    {
      if (_pause)
        return;

      TimerObject[] timers;
      // Walking a copy lets Ticked and Elapsed handlers call Stop or Remove during the loop.
      lock (_timers)
        timers = _timers.ToArray();
      
      foreach (var timerObject in timers)
      {
        if(timerObject.Ignore)
          continue;
        // Elapsed comes on the clock tick after the last Ticked, e.g. with 3 repetitions the third
        // tick raises Ticked and the next clock tick raises Elapsed.
        if (timerObject.IsElapsed(time))
        {
          timerObject.OnElapsed();
          Remove(timerObject);
        }else if (timerObject.IsNext(time))
            timerObject.OnTicked(time);
      }

      // Stored after the loop, so Time and any Start called from a handler still see the previous
      // clock time during this pass.
      _tickTime = time;
    }

    /// <summary>
    ///   Timer object
    /// </summary>
    public class TimerObject
    {
      /// <summary>
      ///   Event raised each time the interval is elapsed
      /// </summary>
      public event TimerTickEventHandler Ticked;
      
      /// <summary>
      ///   Event raised when the timer has finished his repetitions
      /// </summary>
      public event TimerTickEventHandler Elapsed;

      /// <summary>
      ///   Should we ignore the timer
      /// </summary>
      public bool Ignore { get; set; }
      
      /// <summary>
      ///   Time of the StartTime
      /// </summary>
      public float StartTime { get; private set; }
      
      /// <summary>
      ///   Time of the end
      /// </summary>
      public float EndTime { get; private set; }

      /// <summary>
      ///   Amount of elapsed time
      /// </summary>
      public float ElapsedTime { get; private set; }

      /// <summary>
      ///   Amount of time until the timer is elapsed
      /// </summary>
      public float RemainingTime { get { return EndTime - Time; } }

      /// <summary>
      ///   Amount of tick emitted
      /// </summary>
      public int Ticks { get; private set; }

      /// <summary>
      ///   Duration of the Timer
      /// </summary>
      public float Duration { get { return EndTime - StartTime; } }
      /// <summary>
      ///   Interval between tick
      /// </summary>
      public float Interval { get; private set; }
      
      /// <summary>
      ///   Amount of time from last Tick
      /// </summary>
      public float TickDelta { get; private set; }
      
      /// <summary>
      ///   Current time
      /// </summary>
      public float Time { get { return GetInstance()._tickTime; } }

      private float _lastTick = 0;
      private readonly float _delay;
      private readonly int _repetitions;
      private float _lastTickTime;
      private float _lastTickDelta;
      private bool _started;

      public float _latency = 0;

      /// <summary>
      ///   Constructor by default
      /// </summary>
      /// <param name="interval"></param>
      /// <param name="repetitions"></param>
      /// <param name="delay"></param>
      internal TimerObject(int interval, int repetitions, int delay)
      {
        // Arguments are milliseconds: 250 gives an interval of 0.25 and 0 gives the 0.01 floor;
        // repetitions below 1 become 1 and a negative delay becomes 0.
        Interval = Math.Max(interval / 1000f, 0.01f);
        TickDelta = 0;
        _repetitions = Math.Max(repetitions, 1);
        _delay = Math.Max(delay / 1000f, 0);
      }

      /// <summary>
      ///   Start the timer
      /// </summary>
      public void Start()
      {
        // Calling Start again while running does not restart the count.
        if (_started)
          return;

        _started = true;
        Ticks = 0;
        ElapsedTime = 0;
        _lastTickDelta = -_delay;
        TickDelta = 0;
        _lastTick = GetInstance()._tickTime;
        _lastTickTime = GetInstance()._tickTime + _delay;
        StartTime = GetInstance()._tickTime;
        // E.g. start at 10 with delay 500, interval 250 and 4 repetitions gives EndTime 10 + 0.5 +
        // 1 = 11.5.
        EndTime = StartTime + _delay + (Interval * _repetitions);
      }

      /// <summary>
      ///   Stop definitly the timer
      /// </summary>
      public void Stop()
      {
        _started = false;
        Ignore = true;
        GetInstance().Remove(this);
      }
      
      /// <summary>
      ///   Pause the timer
      /// </summary>
      public void Pause()
      {
        Ignore = true;
      }

      /// <summary>
      ///  Resume a paused timer
      /// </summary>
      public void Resume()
      {
        // While ignored, IsNext does not move _lastTick, so the first TickDelta after Resume spans
        // the pause, e.g. a last call at 1 and the next clock time at 3 give 2.
        Ignore = false;
      }

      /// <summary>
      ///   Should we raise elapsed
      /// </summary>
      /// <param name="lastTickUpdate">time of the clock</param>
      /// <returns>boolean</returns>
      internal bool IsElapsed(float lastTickUpdate)
      {
        // The clock time is unused; only the count of ticks decides.
        return Ticks >= _repetitions;
      }

      /// <summary>
      ///   Should we raise tick
      /// </summary>
      /// <param name="time">time of the clock</param>
      /// <returns>boolean</returns>
      internal bool IsNext(float time)
      {
        if (Ignore) return false;

        TickDelta = time - _lastTick;
        _lastTick = time;

        // E.g. from start 0 with clock steps of 0.1 and interval 0.25, _lastTickDelta is 0.2 at
        // time 0.3, 0.2 + 0.1 = 0.3 reaches 0.25, and the first tick is reported at 0.3.
        var isTick = _lastTickDelta + TickDelta >= Interval;

        // Uses the value from before the reset, so ElapsedTime grows by 0.3 in that example.
        ElapsedTime += isTick ? _lastTickDelta + TickDelta : 0f;
        _lastTickDelta = isTick ? 0 : time - _lastTickTime;
        _latency += TickDelta;

        return isTick;
      }

      /// <summary>
      ///   Raise the tick event
      /// </summary>
      internal void OnTicked(float time)
      {
        if (!_started)
          return;

        // This makes IsNext measure the next interval from this tick.
        _lastTickTime = time;
        Ticks++;

        var handler = Ticked;
        if (handler != null)
          handler(this);
      }

      /// <summary>
      ///   Raise the elapsed event
      /// </summary>
      internal void OnElapsed()
      {
        if (!_started)
          return;

        var handler = Elapsed;
        if (handler != null)
          handler(this);
      }
    }
  }
}
