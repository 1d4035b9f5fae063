using System.Collections;
using UnityEngine;

/// <summary>
/// A spawned target. Not killed within its stay time it goes away and frees its spawn; an enemy
/// that goes away rises OnTargetDisappear.
/// </summary>
public class TargetSpawnElement : MonoBehaviour
{
    public TargetSpawn itsTargetSpawn;

    private Coroutine stayCoroutine;

    public void StayFor(float stayTime, bool isEnemy)
    {
        stayCoroutine = StartCoroutine(Stay(stayTime, isEnemy));
    }

    private IEnumerator Stay(float stayTime, bool isEnemy)
    {
        yield return new WaitForSeconds(stayTime);

        itsTargetSpawn.ClearSpawn();
        Destroy(gameObject);

        if (isEnemy)
        {
            GameActions.OnTargetDisappear.Rise();
        }
    }

    /// <summary>
    /// The killed target stays as a corpse for the given time, then goes.
    /// </summary>
    public void DisappearCorpseInTime(float time)
    {
        if (stayCoroutine != null)
        {
            StopCoroutine(stayCoroutine);
        }
        Destroy(gameObject, time);
    }
}
