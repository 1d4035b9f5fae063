/*
 * Forwards a laser hit to one of two inspector-set events, chosen by whether the laser explodes,
 * and can destroy its own object.
 */
using UnityEngine;
using UnityEngine.Events;

public class LaserEffector : MonoBehaviour
{
    [SerializeField] UnityEvent OnLaserEnterAction;
    [SerializeField] UnityEvent OnLaserExplosionAction;

    public void OnLaserEnter(bool explosion)
    {
        if (explosion)
        {
            OnLaserExplosionAction.Invoke();
        }
        else
        {
            OnLaserEnterAction.Invoke();
        }
    }

    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
