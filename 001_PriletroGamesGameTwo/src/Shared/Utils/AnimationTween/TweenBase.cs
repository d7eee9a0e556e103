/*
 * Base for tweens that move a set of float channels from start to end values over a timer.
 * Subclasses supply the start, end and working arrays, and Ease fills the working array per
 * channel from the timer's elapsed time. OnTimerElapsed, passed to the timer as its callback,
 * raises Finished.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.AnimationTween
{
  using Priletro.Games.GameTwo.Shared.Utils.Timers;

  public abstract class TweenBase
  {
    public TweenFinishedHandler Finished;
    protected Ease EaseType;

    private ITimer timer;

    protected abstract float[] GetTweenValues();
    protected abstract float[] GetStartValues();
    protected abstract float[] GetEndValues();

    public TweenBase(float duration, Ease easeType, bool ignoreTimeScale)
    {
      this.Set(duration, easeType, ignoreTimeScale);
    }

    public bool HasElapsed
    {
      get { return timer.IsElapsed; }
    }

    public void Set(float duration, Ease easeType, bool ignoreTimeScale)
    {
      if (this.timer == null)
      {
        // Created only once; later calls change just the duration, so the time type chosen first
        // is kept.
        this.timer = TimerFactory.Instance.CreateTimer(
                ignoreTimeScale
                    ? TimerType.OnRealTime
                    : TimerType.OnGameTime,
                duration,
                this.OnTimerElapsed,
                true,
                null);
      }
      else
      {
        this.timer.Duration = duration;
      }

      this.EaseType = easeType;
    }

    private void OnTimerElapsed(ITimer timer)
    {
      var handler = this.Finished;
      if (handler != null)
      {
        handler();
      }
    }

    protected float[] Ease()
    {
      if (this.timer.IsElapsed)
      {
        // Returns the end array itself, not a copy: a 0-to-10 tween yields [10] here.
        return this.GetEndValues();
      }

      var tween = this.GetTweenValues();
      var start = this.GetStartValues();
      var end = this.GetEndValues();

      for (int i = 0; i < tween.Length; i++)
      {
        tween[i] = TweenEquations.ChangeFloat(this.timer.ElapsedTime, start[i], end[i], this.timer.Duration, this.EaseType);
      }

      return tween;
    }
  }
}
