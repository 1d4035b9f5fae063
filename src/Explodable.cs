using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the reactions wired on the object when a blast reaches it.
/// </summary>
public class Explodable : MonoBehaviour
{
    [SerializeField] private UnityEvent onExplosion = new UnityEvent();

    public void OnExplosion()
    {
        onExplosion.Invoke();
    }
}
