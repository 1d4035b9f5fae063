/*
 * Turns the hostage into a ragdoll when it is hit by a bullet, struck hard enough, or caught in an
 * explosion. Every path goes through EnableRagdoll, which calls OnDead, so the death event is
 * raised only once per hostage.
 */
using UnityEngine;

public class HostageController : MonoBehaviour
{
    #region Const Variables
    private const float hitForce = 100;
    private const int fallingVelocityMultipler = 1;
    #endregion

    #region Hostage Panels
    [Header("Hostage Panels")]
    [SerializeField] private EnemyTriggerCollider triggerCollider;
    [SerializeField] private Ragdoll2D ragdoll;    
    [SerializeField] private WoundsManager woundsManager;
    #endregion

    #region Hostage Variables
    [Header("Hostage Variables")]
    [SerializeField] private float killHostageVelocityThreshold = 4;
    #endregion
    /// <summary>
    /// Set on the first death so that later hits do not raise OnHostageDie again.
    /// </summary>
    bool isDead;

    #region Awake
    private void Awake()
    {
        triggerCollider.OnBulletHitEnemyTrigger += OnBulletHit;
    }
    #endregion

    #region On Collision Enter
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude >= killHostageVelocityThreshold)
        {
            // Only an impact that finds the ragdoll still disabled sends it off; later hard
            // impacts just enable wounds again.
            if (!ragdoll.RagdollEnabled)
            {
                EnableRagdoll();
                // The push follows the first contact normal, scaled by impact speed; for example,
                // a speed of 5 gives a push of length 5.
                ragdoll.ApplyRootVelocity(fallingVelocityMultipler * collision.relativeVelocity.magnitude * collision.contacts[0].normal);
            }

            woundsManager.EnableWounds();
        }
    }
    #endregion

    #region Enable Ragdoll
    private void EnableRagdoll()
    {
        ragdoll.EnableRagdoll();
        OnDead();
    }
    #endregion

    #region On Dead
    private void OnDead()
    {
        if (isDead)
            return;
        isDead = true;
        GameActions.OnHostageDie.Rise();
    }
    #endregion

    #region On Bullet Hit
    private void OnBulletHit(Collider2D bulletCollider)
    {
        // The bullet's speed is dropped and only its direction is kept, so every push has length
        // 100.
        Vector2 hitingForce = bulletCollider.GetComponent<Rigidbody2D>().velocity.normalized * hitForce;
        // The hit point is turned into the hostage's local space before it is passed to the
        // ragdoll.
        Vector2 forcePosition = transform.InverseTransformPoint(bulletCollider.transform.position);

        EnableRagdoll();
        ragdoll.AddForceAtPosition(hitingForce, forcePosition);
    }
    #endregion

    #region On Explosion
    public void OnExplosion()
    {
        EnableRagdoll();
        EnableWounds();
    }

    private void EnableWounds()
    {
        woundsManager.EnableWounds();
    }

    #endregion
}
