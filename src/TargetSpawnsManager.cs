using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's spawn points; hands out a free one of the asked kind, else any one of that kind.
/// </summary>
public class TargetSpawnsManager : MonoBehaviour
{
    private List<TargetSpawn> targetSpawns = new List<TargetSpawn>();

    public void FindTargetSpawns()
    {
        targetSpawns = new List<TargetSpawn>(FindObjectsOfType<TargetSpawn>());
    }

    public TargetSpawn GetRandomEnemySpawn()
    {
        return GetRandomFreeSpawn(KillingSpreeSpawnTargetType.Enemy);
    }

    public TargetSpawn GetRandomHostageSpawn()
    {
        return GetRandomFreeSpawn(KillingSpreeSpawnTargetType.Hostage);
    }

    private TargetSpawn GetRandomFreeSpawn(KillingSpreeSpawnTargetType type)
    {
        List<TargetSpawn> spawns = targetSpawns.FindAll(x => x.SpawnType == type);
        List<TargetSpawn> freeSpawns = spawns.FindAll(x => x.IsFree);
        return freeSpawns.Count == 0 ? spawns.GetRandom() : freeSpawns.GetRandom();
    }
}
