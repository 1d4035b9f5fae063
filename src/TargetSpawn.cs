/*
 * A spawn point that creates one enemy or hostage element as its child at its local origin. The
 * element gets a reference back to this spawn. The spawn is marked busy from the moment it spawns,
 * and only ClearSpawn marks it free again.
 */
using UnityEngine;

/// <summary>
/// A spawn point for one kind of target; busy from a spawn until ClearSpawn.
/// </summary>
public class TargetSpawn : MonoBehaviour
{
    [SerializeField] private KillingSpreeSpawnTargetType spawnType = KillingSpreeSpawnTargetType.Enemy;

    [Header("Prefabs")]
    [SerializeField] private TargetSpawnElement enemyPrefab;
    [SerializeField] private TargetSpawnElement hostagePrefab;

    private bool isFree = true;

    public KillingSpreeSpawnTargetType SpawnType
    {
        get { return spawnType; }
    }

    public bool IsFree
    {
        get { return isFree; }
    }

    public void SpawnEnemy(float stayTime)
    {
        Spawn(enemyPrefab, stayTime, true);
    }

    public void SpawnHostage(float stayTime)
    {
        Spawn(hostagePrefab, stayTime, false);
    }

    private void Spawn(TargetSpawnElement prefab, float stayTime, bool isEnemy)
    {
        // Marked busy before the element exists; only ClearSpawn frees it.
        isFree = false;
        TargetSpawnElement element = Instantiate(prefab, transform);
        element.transform.localPosition = Vector3.zero;
        // Gives the element a way back to this spawn.
        element.itsTargetSpawn = this;
        element.StayFor(stayTime, isEnemy);
    }

    public void ClearSpawn()
    {
        isFree = true;
    }
}
