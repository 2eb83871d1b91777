/*
 * Plays, stops or clears one of the assigned particle systems by array index, or all of them,
 * through parameterless or int-taking public methods such as an animation event can call.
 */
using UnityEngine;

public class AnimationParticleEvent : MonoBehaviour
{
    public ParticleSystem[] systems;

    public void StartParticle(int index)
    {
        // The index is used straight into the array, so it must lie between 0 and systems.Length -
        // 1.
        systems[index].Play();
    }

    public void StartParticles()
    {
        foreach (var particle in systems)
        {
            particle.Play();
        }
    }

    public void StopParticle(int index)
    {
        systems[index].Stop();
    }

    public void StopParticles()
    {
        foreach (var particle in systems)
        {
            particle.Stop();
        }
    }

    public void ClearParticles()
    {
        foreach (var particle in systems)
        {
            particle.Clear();
        }
    }
}
