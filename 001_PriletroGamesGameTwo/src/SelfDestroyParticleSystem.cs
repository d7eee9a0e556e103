/*
 * Destroys its GameObject once the particle system's duration plus its start lifetime plus
 * AdditionalDestroyTime has passed in real time.
 */
using System.Collections;
using UnityEngine;

public class SelfDestroyParticleSystem : MonoBehaviour
{
    public float AdditionalDestroyTime;

    private ParticleSystem particle;
    private float lifeTime;

    // Use this for initialization
    private void Start()
    {
        this.particle = GetComponent<ParticleSystem>();
        this.lifeTime = this.particle.duration + this.particle.startLifetime;

        StartCoroutine(DestroyAfter(lifeTime + this.AdditionalDestroyTime));
    }

    private IEnumerator DestroyAfter(float time)
    {
        yield return StartCoroutine(WaitForRealSeconds(time));
        Destroy(gameObject);
    }

    /// <summary>
    /// Counts real time rather than game time, so the wait still ends while the time scale is zero.
    /// Example: duration 2, lifetime 1.5 and extra 0.5 wait 4 seconds.
    /// </summary>
    private IEnumerator WaitForRealSeconds(float time)
    {
        float currentTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - currentTime < time)
        {
            yield return null;
        }
    }
}
