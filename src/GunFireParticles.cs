/*
 * Plays every muzzle particle system in the list on each shot. An empty list does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunFireParticles : MonoBehaviour
{
    [SerializeField]
    private List<ParticleSystem> fireParticles = new List<ParticleSystem>();

    public void OnShoot()
    {
        foreach(var particles in fireParticles)
        {
            particles.Play();
        }
    }
}
