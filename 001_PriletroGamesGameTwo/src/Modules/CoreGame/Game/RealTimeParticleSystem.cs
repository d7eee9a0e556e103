/*
 * Steps the attached ParticleSystem by hand each frame with unscaled time, so it animates while
 * timeScale is slowed or zero; the flag switches between stepping and stopping-and-clearing.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public class RealTimeParticleSystem : MonoBehaviour
    {
        private ParticleSystem particle;
        private bool _isPlaying = true;

        private void Awake()
        {
            particle = GetComponent<ParticleSystem>();
        }

        public void StopPlaying()
        {
            _isPlaying = false;
        }

        public void StartPlaying()
        {
            _isPlaying = true;
        }

        private void Update()
        {
            if (_isPlaying)
            {
                // Child systems are stepped too, continuing from the current state rather than
                // restarting.
                particle.Simulate(Time.unscaledDeltaTime, true, false);
            }
            else
            {
                particle.Stop();
                // Runs every frame while stopped; false clears only this system's particles, not
                // children's.
                particle.Clear(false);
            }
        }
    }
}
