/*
 * Tints particle effects with a gradient built from a country's colours. There are two routes.
 * StartFx, which takes a notification, spawns a non-looping copy of this effect under the effect
 * camera at the right edge of the view. Play recolours and plays this same instance where it
 * stands. Both routes skip countries with no colours or with more than eight.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Data;
using UnityEngine;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public class BorderCrossedFx : VisualFx
    {
        public ParticleSystem[] ColorizeInCountryColors;

        protected override void StartFx(INotification note)
        {
            var countryData = note.Data as CountryData;
            if (countryData != null)
            {
                StartBorderCrossedFx(countryData);
            }
        }

        public void StartBorderCrossedFx(CountryData country)
        {
            // A Unity Gradient holds at most eight colour keys, so larger colour sets are dropped
            // here rather than passed to SetKeys.
            if (country.Colors.Length <= 0 || country.Colors.Length > 8)
            {
                return;
            }

            Gradient gradient = CreateGradiant(country.Colors);

            float zDistance = 20;
            // Viewport (1, 0.5) is the middle of the right edge, and the copy sits 20 units in
            // front of the camera.
            GameObject fxObject = InstantiateBorderCrossedFx(gradient, new Vector2(1, 0.5f), zDistance);
            fxObject.transform.Rotate(-90, 0, 0);

        }

        private GameObject InstantiateBorderCrossedFx(Gradient gradient, Vector2 viewportPosition , float zDistanceFromCam)
        {
            // Clones the whole GameObject. Its ColorizeInCountryColors array therefore points at
            // the clone's own child systems, so recolouring the copy leaves this instance
            // untouched.
            BorderCrossedFx fx = Instantiate(this);

            fx.transform.SetParent(fxCamera.transform);

            ParticleSystem particleSystem = fx.GetComponent<ParticleSystem>();
            particleSystem.loop = false;

            foreach (var particle in fx.ColorizeInCountryColors)
            {
                var col = particle.colorOverLifetime;
                col.color = new ParticleSystem.MinMaxGradient(gradient);
            }

            Vector3 arrowPos = fxCamera.ViewportToWorldPoint(new Vector3(viewportPosition.x, viewportPosition.y, zDistanceFromCam));
            // The depth is forced to the camera's z plus the distance along world z, whatever the
            // camera's orientation.
            arrowPos.z = fxCamera.transform.position.z + zDistanceFromCam;
            fx.transform.position = arrowPos;

            return fx.gameObject;
        }

        public void Play(CountryData country)
        {
            if (country.Colors.Length <= 0 || country.Colors.Length > 8)
            {
                return;
            }

            Gradient gradient = CreateGradiant(country.Colors);

            foreach (var particle in ColorizeInCountryColors)
            {
                var col = particle.colorOverLifetime;
                col.color = new ParticleSystem.MinMaxGradient(gradient);
            }

            GetComponent<ParticleSystem>().Play();
        }

        /// <summary>
        /// Keys are spread evenly from time 0, so the last colour holds until time 1. Example:
        /// three colours sit at 0, 0.333 and 0.667, and alpha stays fully opaque.
        /// </summary>
        private static Gradient CreateGradiant(Color[] colors)
        {
            var gradient = new Gradient();
            var colorKeys = new GradientColorKey[colors.Length];
            float colorKeyStep = 1f / colors.Length;
            for (int i = 0; i < colors.Length; i++)
            {
                colorKeys[i] = new GradientColorKey(colors[i], i * colorKeyStep);
            }

            gradient.SetKeys(colorKeys,
                new[]
                {
                    new GradientAlphaKey(1, 0),
                    new GradientAlphaKey(1, 1),
                });
            return gradient;
        }
    }
}
