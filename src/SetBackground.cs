/*
 * Each frame rounds the x, y and z of every live particle of the attached ParticleSystem to whole
 * units, then writes the particles back.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class SetBackground : MonoBehaviour
{
    ParticleSystem _particleEmitter;

    void Start()
    {
        _particleEmitter = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        var particles = new ParticleSystem.Particle[_particleEmitter.particleCount];
        // n is the number actually copied, so the loop never reads unfilled slots.
        var n = _particleEmitter.GetParticles(particles);
        for (int i = 0; i < n; i++)
        {
            particles[i].position = new Vector3(Mathf.Round(particles[i].position.x),
                Mathf.Round(particles[i].position.y), Mathf.Round(particles[i].position.z));
        }
        _particleEmitter.SetParticles(particles, particles.Length);
    }
}
