/*
 * Kills an enemy when a bullet enters its trigger, when a collision is hard enough, or when
 * OnExplosion is called. Every path goes through Die, which isDead guards so each enemy dies only
 * once. Die turns on the ragdoll and wounds, spawns blood, plays a random death sound and raises
 * the death events. ENEMIES_ALIVE counts up in Awake and down exactly once, either in Die or in
 * OnDestroy for an enemy removed while still alive.
 */
using UnityEngine;

/// <summary>
/// An enemy: a bullet through its trigger, a hard collision or an explosion kills it.
/// </summary>
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Living enemies of the loaded scene: up in Awake, down on death or when removed alive.
    /// </summary>
    public static int ENEMIES_ALIVE;

    private const float hitForce = 100;
    private const string DEATH_SOUND_BASE = "snd_death_bad_guy_";

    [Header("Enemy Panels")]
    [SerializeField] private EnemyTriggerCollider triggerCollider;
    [SerializeField] private Ragdoll2D ragdoll;
    [SerializeField] private WoundsManager woundsManager;
    [SerializeField] private BloodPartcilesObject bloodParticles;

    [Header("Enemy Variables")]
    [SerializeField] private float killEnemyVelocityThreshold = 4;

    private bool isDead;

    private void Awake()
    {
        ENEMIES_ALIVE++;
        triggerCollider.OnBulletHitEnemyTrigger += OnBulletHit;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // With the default threshold of 4, a hit at relative speed 5 kills and one at 3.9 does
        // not.
        if (collision.relativeVelocity.magnitude >= killEnemyVelocityThreshold)
        {
            Die(collision.contacts[0].point);
        }
    }

    private void OnBulletHit(Collider2D bulletCollider)
    {
        // The push points along the bullet's direction with magnitude 100, applied at the bullet's
        // position in this enemy's local space.
        Vector2 hitingForce = bulletCollider.GetComponent<Rigidbody2D>().velocity.normalized * hitForce;
        Vector2 forcePosition = transform.InverseTransformPoint(bulletCollider.transform.position);

        // wasDead is read before Die sets the flag, so only the shot that kills the enemy pushes
        // the ragdoll; later shots only spawn blood nothing.
        bool wasDead = isDead;
        Die(bulletCollider.transform.position);
        if (!wasDead)
        {
            ragdoll.AddForceAtPosition(hitingForce, forcePosition);
        }
    }

    public void OnExplosion()
    {
        Die(transform.position);
    }

    private void Die(Vector3 position)
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        ENEMIES_ALIVE--;

        ragdoll.EnableRagdoll();
        woundsManager.EnableWounds();
        SpawnBlood(position);

        // The int Random.Range excludes its maximum, hence the +1: with 3 sounds the id is 1, 2 or
        // 3.
        int deathSoundId = Random.Range(1, Singleton<AudioController>.instance.CalculateSoundCount(DEATH_SOUND_BASE) + 1);
        Singleton<AudioController>.instance.Play(DEATH_SOUND_BASE + deathSoundId);

        GameActions.OnEnemyDie.Rise();
        GameActions.OnSpecificEnemyDie.Rise(gameObject);
    }

    private void SpawnBlood(Vector3 position)
    {
        // A missing blood object or prefab just skips the blood.
        ParticleSystem bloodPrefab = bloodParticles != null ? bloodParticles.GetRandomPrefab() : null;
        if (bloodPrefab != null)
        {
            Instantiate(bloodPrefab, position, Quaternion.identity).Play();
        }
    }

    private void OnDestroy()
    {
        // An enemy removed alive still leaves the count; a dead one was already subtracted in Die.
        if (!isDead)
        {
            ENEMIES_ALIVE--;
        }
    }
}
