/*
 * Tweens a single float by wrapping it in one-element arrays for TweenBase; EaseFloat returns the
 * current eased value, and the getters expose the stored start and end.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.AnimationTween
{
  public class TweenFloat : TweenBase
  {
    private float[] startValue = new float[1];
    private float[] endValues = new float[1];
    private float[] value = new float[1];

    public TweenFloat(float startValue, float endValue, float duration, Ease easeType, bool ignoreTimeScale = true)
        : base(duration, easeType, ignoreTimeScale)
    {
      this.startValue = new float[] { startValue };
      this.endValues = new float[] { endValue };
    }

    public void Set(float startValue, float endValue, float duration, Ease easeType, bool ignoreTimeScale = true)
    {
      // Fresh arrays are assigned, so a working array that still refers to the previous end array
      // after elapsing can't overwrite the new end value.
      this.startValue = new float[] { startValue };
      this.endValues = new float[] {endValue};

      this.Set(duration, easeType, ignoreTimeScale);
    }

    public float EaseFloat()
    {
      // Before elapsing, Ease fills and returns this same array; afterwards it returns the end
      // array.
      this.value = this.Ease();
      return this.value[0];
    }

    public float GetEndValue()
    {
      return this.endValues[0];
    }

    public float GetStartValue()
    {
      return this.startValue[0];
    }

    protected override float[] GetEndValues()
    {
      return this.endValues;
    }

    protected override float[] GetStartValues()
    {
      return this.startValue;
    }

    protected override float[] GetTweenValues()
    {
      return this.value;
    }
  }
}
