/*
 * Asset that holds a list of particle system prefabs and hands one out at random.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Enemies/Create Blood Partciles List", fileName = "BloodPartcilesList")]
public class BloodPartcilesObject : ScriptableObject {

    [SerializeField]
    private List<ParticleSystem> partciles = new List<ParticleSystem>();

    public ParticleSystem GetRandomPrefab()
    {
        // An empty list returns null, so callers must check the result before instantiating it.
        if(partciles.Count == 0)
        {
            return null;
        }

        return partciles.GetRandom();
    }
}
