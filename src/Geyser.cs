/*
 * Caches the first child's particle system in Awake and plays it whenever PlayParticles runs.
 */
using UnityEngine;

public class Geyser : MonoBehaviour
{
    ParticleSystem particle;
    void Awake()
    {
        particle = transform.GetChild(0).GetComponent<ParticleSystem>();
    }
    void PlayParticles()
    {
        particle.Play();
    }
}
