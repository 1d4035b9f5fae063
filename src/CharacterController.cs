/*
 * Gun-carrying player character. Aim input rotates the arm toward the pointer, and on release a
 * bullet is spawned at the shoot point and fired. Damage arrives in three ways: hard collisions,
 * explosions, and bullets entering its trigger. Each passes through CharacterLifes, which
 * rate-limits life loss, before blood particles play at the hit point.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterController : MonoBehaviour
{
    [Header("Character Variables")]
    [SerializeField]
    private float killEnemyVelocityThreshold = 4f;

    [Header("Character Components")]
    public GameObject bulletPrefab;

    public BulletTrigger bulletTrigger;
    public CharacterLifes characterLifes;
    public GunFireParticles gunParticles;
    public ParticleSystem bloodParticles;

    [Header("Character Transforms")]
    public Transform shootPoint;
    public Transform armTransform;

    private float bulletSpeed = 25f;
    private const float MIN_BULLET_LIFE_TIME = 0.02f;

    private GameObject loadedBullet;

    private void Awake()
    {
        // Routes every bullet that enters the trigger to OnBulletHit.
        bulletTrigger.OnTriggerActive.AddListener(OnBulletHit);
    }

    public void ShootBullet(Vector2 direction)
    {
        SpawnBullet();

        // Fires only if Instantiate produced an object.
        if (loadedBullet)
        {
            loadedBullet.GetComponent<BulletBehaviour>().ShootBullet(direction);
            GameActions.OnPlayerShoot.Rise();

            if (gunParticles != null)
            {
                gunParticles.OnShoot();
            }

        }
    }

    private void SpawnBullet()
    {
        loadedBullet = Instantiate(bulletPrefab);
        loadedBullet.transform.position = shootPoint.position;

    }
    
    public void OnAimBegin(Vector3 position)
    {
        Singleton<AudioController>.instance.Play("snd_start_aiming");
        UpdateArm(position);
    }

    public void OnAimUpdate(Vector3 position)
    {
        UpdateArm(position);
    }

    public void OnAimEnd(Vector3 position)
    {
        UpdateArm(position);
        // GetShootDirection returns a vector of length two, and normalizing it gives the bullet a
        // unit direction.
        ShootBullet(GetShootDirection(position).normalized);
    }

    private void UpdateArm(Vector3 lookAt)
    {
        Vector3 dir = GetShootDirection(lookAt);
        // The angle is measured from straight down about the z axis. A target directly below the
        // arm gives 0 degrees and one to its right gives 90.
        float angle = Vector3.SignedAngle(Vector3.down, dir, Vector3.forward);
        armTransform.rotation = Quaternion.Euler(0, 0, angle);
    }

    private Vector3 GetShootDirection(Vector3 lookAt)
    {
        Vector3 position = armTransform.position;
        lookAt = position + ((lookAt - position).normalized * 2f);
        lookAt -= position;
        return lookAt;
    }

    private void OnLifeLost(Vector3 position)
    {
        if (characterLifes.OnLifeLost() == true)
        {
            SpawnBlood(position);
        }
    }

    private void SpawnBlood(Vector3 position)
    {
        bloodParticles.transform.position = position;
        bloodParticles.Play(true);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Only contacts whose relative speed reaches the threshold (4 by default) cost a life.
        // Slower bumps are ignored.
        if (other.relativeVelocity.magnitude < killEnemyVelocityThreshold)
        {
            return;
        }
        // The first contact point is where the blood plays.
        OnLifeLost(other.contacts[0].point);

    }

    public void OnExplosion()
    {
        // Blood appears one unit above the character's origin.
        OnLifeLost(transform.position + Vector3.up);
    }

    public void OnBulletHit(GameObject bullet)
    {
        // A bullet that reaches the trigger within 0.02 seconds of its creation is ignored and
        // left alive.
        if (Time.time - bullet.GetComponent<BulletBehaviour>().CreationTime < MIN_BULLET_LIFE_TIME)
        {
            return;
        }

        OnLifeLost(bullet.transform.position);
        // The bullet is destroyed even if CharacterLifes refused the life loss during its
        // one-second window.
        Destroy(bullet);
    }
}
