/*
 * Spawns a copy of the configured prefab at a given position and rotation. With no prefab set,
 * Emmit silently does nothing.
 */
using UnityEngine;

public class HitEmmiter : MonoBehaviour
{
    public void Emmit(Vector3 position, Quaternion rotation)
    {
        if (emmitPrefab == null)
        {
            return;
        }

        Instantiate(emmitPrefab, position, rotation);
    }

    [SerializeField]
    private GameObject emmitPrefab;
}
