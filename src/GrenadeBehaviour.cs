/*
 * Drives a thrown 2D grenade. On Awake it adds itself to a shared static count and spawns a
 * countdown label that follows it. ThrowGrenade applies an impulse and starts a realtime fuse.
 * When the fuse ends, or OnAnotherGrenadeExplosion is called, Explode pushes nearby rigidbodies
 * outward, notifies Explodable components, destroys the grenade and its label, and plays effects.
 * OnDestroy lowers the count and raises the bullet-destroyed action so listeners can react as they
 * do for a spent bullet.
 */
using UnityEngine;
using System.Collections;

public class GrenadeBehaviour : MonoBehaviour
{
    private const string EXPLODE_SOUND = "snd_grenade_boom";
    private const string GRANADE_HIT_WALL_SOUND = "snd_grenade_hit_the_wall";
    /// <summary>
    /// Count of live grenades, raised in Awake and lowered in OnDestroy.
    /// </summary>
    public static int GRENADES_EXISTS;
    
    private const float timeToExplode = 3f;
    private const float explosionRadius = 2f;
    private const float explosionPower = 5000f;
    /// <summary>
    /// Lowered by scaled frame time in Update and read by the label, while the fuse itself waits in
    /// realtime.
    /// </summary>
    private float timeLeftToExplode;
    private Rigidbody2D physicalBody;
    /// <summary>
    /// Lets chained calls from other grenades run the blast only once.
    /// </summary>
    private bool exploding;
    public Rigidbody2D PhysicalBody
    {
        get { return physicalBody; }
        set { physicalBody = value; }
    }
    public float TimeLeftToExplode { get => timeLeftToExplode; }

    public GameObject explosionPrefab;
    public GameObject grenadeCountdownPrefab;

    private Coroutine waitingToExplodeCoroutine;
    private GrenadeCountdown grenadeCountdown;

    private void Awake()
    {
        PhysicalBody = GetComponent<Rigidbody2D>();

        GRENADES_EXISTS++;
        timeLeftToExplode = timeToExplode;

        // The label is a separate object, so Explode destroys it as well.
        GameObject grenadeCountdown = Instantiate(grenadeCountdownPrefab);
        this.grenadeCountdown = grenadeCountdown.GetComponent<GrenadeCountdown>();
        this.grenadeCountdown.SetConnections(this.transform);
    }

    public void ThrowGrenade(Vector2 throwForce)
    {
        PhysicalBody.AddForce(throwForce, ForceMode2D.Impulse);

        // Kept so OnAnotherGrenadeExplosion can cancel the fuse before detonating early.
        this.waitingToExplodeCoroutine = StartCoroutine(WaitToExplode());
    }

    private IEnumerator WaitToExplode()
    {
        yield return new WaitForSecondsRealtime(timeToExplode);
        Explode();
        this.waitingToExplodeCoroutine = null;
    }

    private void Update()
    {
        this.timeLeftToExplode -= Time.deltaTime;        
    }

    public void Explode()
    {
        if (exploding == true)
        {
            return;
        }
        exploding = true;

        Collider2D[] affectedObjects = Physics2D.OverlapCircleAll(this.transform.position, explosionRadius);
        foreach (Collider2D affectedObject in affectedObjects)
        {
            if (IsObjectAffectedByExplosion(affectedObject.gameObject))
            {
                var affectedPhysicalBody = affectedObject.GetComponent<Rigidbody2D>();
                if (affectedPhysicalBody != null)
                {
                    // Force is the offset times 5000, so it grows with distance inside the 2-unit
                    // radius: a body 1.5 units away gets 7500, one 0.5 away gets 2500.
                    affectedPhysicalBody.AddForce((affectedObject.transform.position - transform.position) * explosionPower);
                }
            }
            // Runs for every overlapped collider, including the bullet and grenade layers excluded
            // from the push.
            ExecuteSpecialBehaviourOnExplosion(affectedObject.gameObject);
        }
        // Destroy is deferred to the end of the frame, so the transform is still readable for the
        // effect below.
        Destroy(gameObject);
        Destroy(grenadeCountdown.gameObject);

        SpawnExplosionVFX();

        Singleton<AudioController>.instance.Play(GrenadeBehaviour.EXPLODE_SOUND);
    }

    public void OnAnotherGrenadeExplosion()
    {
        if (this.waitingToExplodeCoroutine != null)
        {
            StopCoroutine(this.waitingToExplodeCoroutine);
        }
        Explode();
    }

    private void ExecuteSpecialBehaviourOnExplosion(GameObject gameObject)
    {
        Explodable affectedExplodable = gameObject.GetComponent<Explodable>();
        if (affectedExplodable != null)
        {
            affectedExplodable.OnExplosion();
        }
    }

    private void SpawnExplosionVFX()
    {
        if(this.explosionPrefab == null)
        {
            return;
        }

        GameObject explosion = Instantiate(this.explosionPrefab, transform.position, Quaternion.identity);
        Destroy(explosion, 2f);
    }

    private bool IsObjectAffectedByExplosion(GameObject gameObject)
    {
        return
            gameObject.layer != GameData.BULLET_LAYER &&
            gameObject.layer != GameData.GRENADE_LAYER;
    }

    private void OnDestroy()
    {
        GRENADES_EXISTS--;
        GameActions.OnBulletDestroyed.Rise();
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        Singleton<AudioController>.instance.Play(GRANADE_HIT_WALL_SOUND);
    }
}
