/*
 * Tweens a Color by mapping its r, g, b and a channels to four floats at indices 0 to 3. The
 * constructor and Set fill the start, end and working arrays, and EaseColor copies the eased
 * floats back into a cached Color that it returns.
 */
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using UnityEngine;
public class TweenColor : TweenBase
{
  private Color color;

  private float[] startValues = new float[4];
  private float[] endValues = new float[4];
  private float[] tweenValues = new float[4];

  public TweenColor(Color startValue, Color endValue, float duration, Ease easeType, bool ignoreTimeScale = true)
      : base(duration, easeType, ignoreTimeScale)
  {
    this.SetColor(startValue);
    this.SetAllValues(startValue, endValue);
  }

  public void Set(Color startValue, Color endValue, float duration, Ease easeType, bool ignoreTimeScale = true)
  {
    this.Set(duration, easeType, ignoreTimeScale);

    this.SetColor(startValue);
    this.SetAllValues(startValue, endValue);
  }

  private void SetAllValues(Color startValue, Color endValue)
  {
    this.SetValues(this.startValues, startValue);
    this.SetValues(this.endValues, endValue);
    // color was just set to the start color, so the working array begins equal to the start
    // values.
    this.SetValues(this.tweenValues, this.color);
  }

  private void SetValues(float[] values, Color color)
  {
    values[0] = color.r;
    values[1] = color.g;
    values[2] = color.b;
    values[3] = color.a;
  }

  private void SetColor(Color targetColor)
  {
    this.color.r = targetColor.r;
    this.color.g = targetColor.g;
    this.color.b = targetColor.b;
    this.color.a = targetColor.a;
  }

  private void SetColor(float[] values)
  {
    this.color.r = values[0];
    this.color.g = values[1];
    this.color.b = values[2];
    this.color.a = values[3];
  }

  public Color EaseColor()
  {
    // Ease returns the filled working array or, once elapsed, the end array; either way the
    // channels are copied out in r, g, b, a order.
    this.SetColor(this.Ease());
    return this.color;
  }

  protected override float[] GetEndValues()
  {
    return this.endValues;
  }

  protected override float[] GetStartValues()
  {
    return this.startValues;
  }

  protected override float[] GetTweenValues()
  {
    return this.tweenValues;
  }
}
