/*
 * Cycles an Image through a sprite list without end, using a coroutine started with the component
 * and a fixed wait between sprites.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.AnimationTween
{
  using System.Collections;
  using UnityEngine;
  using UnityEngine.UI;

  public class SpriteUiAnimation : MonoBehaviour
  {
    public Image Image;
    public float TimeBeetweenSprites = 0.1f;
    public Sprite[] Sprites;

    private int _currentSprite;

    // Use this for initialization
    void Start()
    {
      StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
      while (true)
      {
        Image.sprite = this.Sprites[_currentSprite];
        // Modulo wraps the index: with 3 sprites it runs 0, 1, 2, 0. Sprites must be non-empty or
        // the line above throws.
        _currentSprite = (_currentSprite + 1) % this.Sprites.Length;
        yield return new WaitForSeconds(this.TimeBeetweenSprites);
      }
    }

    // Update is called once per frame
    void Update()
    {

    }
  }
}
