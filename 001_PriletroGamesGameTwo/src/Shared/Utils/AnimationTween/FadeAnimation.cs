/*
 * Fades a UI Image in or out over set durations by tweening its canvas renderer alpha, or hides it
 * at once.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.AnimationTween
{
  using UnityEngine;
  using UnityEngine.UI;

  public class FadeAnimation : MonoBehaviour
  {
    public Image Image;
    public float FadeInDuration;
    public float FadeOutDuration;

    public void FadeIn()
    {
      // The true argument ignores Time.timeScale, so the fade still runs when the time scale is
      // zero.
      Image.CrossFadeAlpha(1, this.FadeInDuration, true);
    }

    public void FadeOut()
    {
      Image.CrossFadeAlpha(0, this.FadeOutDuration, true);
    }

    public void SetTransparent()
    {
      Image.canvasRenderer.SetAlpha(0);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
  }
}
