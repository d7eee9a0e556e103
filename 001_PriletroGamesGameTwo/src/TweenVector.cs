/*
 * Tweens a Vector3 through three float channels x, y and z. EaseVector copies the eased floats
 * into the working array and rebuilds a cached vector from them; GetStartVector and GetEndVector
 * reuse that same cached field.
 */
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using UnityEngine;
public class TweenVector : TweenBase
{
  private Vector3 vector;

  private float[] startValues = new float[3];
  private float[] endValues = new float[3];
  private float[] values = new float[3];

  public TweenVector(Vector3 startValue, Vector3 endValue, float duration, Ease easeType, bool ignoreTimeScale = true)
      : base(duration, easeType, ignoreTimeScale)
  {
    this.SetValues(this.startValues, startValue);
    this.SetValues(this.endValues, endValue);
  }

  /// <summary>
  /// Here the parameter named values shadows the field, so the given array is filled.
  /// </summary>
  private void SetValues(float[] values, Vector3 target)
  {
    values[0] = target.x;
    values[1] = target.y;
    values[2] = target.z;
  }

  /// <summary>
  /// This overload writes the field values. When Ease returns that field the copy changes nothing;
  /// after elapsing it copies in the end values.
  /// </summary>
  private void SetValues(float[] values)
  {
    this.values[0] = values[0];
    this.values[1] = values[1];
    this.values[2] = values[2];
    this.SetVector();
  }

  private void SetVector()
  {
    vector.x = values[0];
    vector.y = values[1];
    vector.z = values[2];
  }

  /// <summary>
  /// This overwrites the cached vector, but the next EaseVector rebuilds it from the working array,
  /// and Vector3 is returned by value.
  /// </summary>
  public Vector3 GetStartVector()
  {
    this.vector.x = this.startValues[0];
    this.vector.y = this.startValues[1];
    this.vector.z = this.startValues[2];

    return this.vector;
  }

  public Vector3 GetEndVector()
  {
    this.vector.x = this.endValues[0];
    this.vector.y = this.endValues[1];
    this.vector.z = this.endValues[2];

    return this.vector;
  }

  public void Set(Vector3 startValue, Vector3 endValue, float duration, Ease easeType, bool ignoreTimeScale = true)
  {
    this.SetValues(this.startValues, startValue);
    this.SetValues(this.endValues, endValue);

    this.Set(duration, easeType, ignoreTimeScale);
  }

  public Vector3 EaseVector()
  {
    this.SetValues(this.Ease());
    return this.vector;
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
    return this.values;
  }
}
