/*
 * Turns on every wound object listed in the inspector when EnableWounds is called; nothing here
 * turns them off again.
 */
using System.Collections.Generic;
using UnityEngine;

public class WoundsManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> wounds = new List<GameObject>();

    public void EnableWounds()
    {
        foreach (GameObject wound in wounds)
        {
            wound.SetActive(true);
        }
    }
}
