/*
 * Trigger collider that raises a GameObject-typed UnityEvent when an object on the bullet layer
 * enters it, passing the bullet to listeners. It can remove itself after its first hit.
 */
using UnityEngine;
using UnityEngine.Events;

public class BulletTriggetAction:UnityEvent<GameObject>
{
}

public class BulletTrigger : MonoBehaviour 
{
    public BulletTriggetAction OnTriggerActive { get { return onTriggerActive; } set { onTriggerActive = value; } }
    public bool OneTimeUse { get { return oneTimeUse; } set { oneTimeUse = value; } }

    [SerializeField]
    private BulletTriggetAction onTriggerActive = new BulletTriggetAction();
    [SerializeField]
    private bool oneTimeUse;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Colliders on any other layer are ignored.
        if (other.gameObject.layer != GameData.BULLET_LAYER)
        {
            return;
        }

        if (OnTriggerActive != null)
        {
            OnTriggerActive.Invoke(other.gameObject);
        }

        if (oneTimeUse)
        {
            // Only this component is destroyed, not its GameObject, so the collider stays but no
            // further events fire.
            Destroy(this);
        }
    }
}
