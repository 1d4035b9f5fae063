using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the back key the newest registered object that still exists handles it.
/// </summary>
public class BackManager : MonoBehaviour
{
    private List<IBackAction> backObjects = new List<IBackAction>();

    public void RegisterObject(IBackAction backObject)
    {
        if (!backObjects.Contains(backObject))
        {
            backObjects.Add(backObject);
        }
    }

    public void UnregisterObject(IBackAction backObject)
    {
        backObjects.Remove(backObject);
    }

    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }

        // Objects destroyed without unregistering are dropped here.
        backObjects.RemoveAll(x => (x as Object) == null);

        if (backObjects.Count > 0)
        {
            backObjects[backObjects.Count - 1].OnBackAction();
        }
    }
}
