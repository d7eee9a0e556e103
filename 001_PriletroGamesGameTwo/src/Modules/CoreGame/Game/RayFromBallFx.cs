/*
 * Flies the main particle system from the ball's screen spot to a fixed viewport point along a
 * sideways arc. It then spawns an explosion at the end point and removes the ray two seconds
 * later.
 */
using System.Collections;
using UnityEngine;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public class RayFromBallFx : VisualFx
    {
        public float Curviness;
        
        public Vector2 ScreenEndPosition;
        public ParticleSystem EndExplosionFx;

        protected override void StartFx(INotification note)
        {
            SetToBallPosition();
            var startPostition = transform.localPosition;

            MainParticleSystem.Play();
            // The end point is placed on the effect camera's near plane at ScreenEndPosition,
            // given in viewport coordinates.
            Vector3 endPosition = fxCamera.ViewportToWorldPoint(new Vector3(ScreenEndPosition.x, ScreenEndPosition.y, fxCamera.nearClipPlane));

            StartCoroutine(StartFxRays(MainParticleSystem.gameObject, startPostition, endPosition, EndExplosionFx));
        }

        private IEnumerator StartFxRays(GameObject fxObject, Vector3 startPosition, Vector3 endPosition, ParticleSystem explosionFxPrefab)
        {
            float diff = endPosition.x - startPosition.x;
            // The direction is the sign of the horizontal travel, so the arc bows outward the way
            // the ray moves; zero travel gives a straight line.
            int direction = System.Math.Sign(diff);

            float time = 0;

            while (time <= 1)
            {
                yield return new WaitForEndOfFrame();
                Vector3 newPos = Vector3.Lerp(startPosition, endPosition, time);
                // The sine gives zero bulge at both ends and a peak at the midpoint. Example: with
                // Curviness 2 moving right, x is pushed 2 further right when time reaches 0.5.
                newPos.x += Mathf.Sin(time * Mathf.PI) * direction * Curviness;
                fxObject.transform.localPosition = newPos;
                // Advancing by 1.6 per unscaled second makes the flight last about 0.625 seconds,
                // even while the game is paused.
                time += 1.6f * Time.unscaledDeltaTime;
            }

            var explosionFX = Instantiate(explosionFxPrefab);
            explosionFX.transform.SetParent(fxCamera.transform);
            explosionFX.transform.localPosition = endPosition;
            explosionFX.Play();

            // WaitForSeconds counts scaled time, so with the time scale at zero this wait does not
            // end until time resumes.
            yield return new WaitForSeconds(2);

            fxObject.gameObject.SetActive(false);
            Destroy(fxObject.gameObject);
        }
    }
}
