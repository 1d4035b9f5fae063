/*
 * Rocket projectile. Its tuning (speed, collision limit, explosion power and radius) is static and
 * shared by every rocket, along with a live counter and a global destroy flag. After ShootRocket
 * sets its velocity, Update turns it to face its motion and removes it once it is more than 15
 * units from the world origin. Each collision is counted, and the limit, the layer hit and the
 * rocket's age decide whether it sparks off a surface or explodes. An explosion pushes nearby
 * rigidbodies and notifies Explodable components. DestroyRocket then hides the rocket and removes
 * it one second later.
 */
using UnityEngine;

public class RocketBehaviour : MonoBehaviour
{

    public static int ROCKETS_EXISTS = 0;
    public static bool DESTROY_ROCKETS = false;

    private Rigidbody2D rocketRig;

    private int rocketCollisionsCount;
    private int afterDestroyColisions;

    public static int rocketCollisionsLimit; // number of collisions that rocket can have with anything

    public static float rocketSpeed;

    public static float explosionPower; //power of the explosion
    public static float explosionRadius; // explosion radius

    [SerializeField] GameObject bulletHitParticles;
    [SerializeField] GameObject explosionParticles;

    public float creationTime;

    private bool exploding = false;

    private Quaternion rocketRot;

    private ParticleSystem TrailParticle;
    private SpriteRenderer RocketSprite;

    void Awake()
    {
        TrailParticle = gameObject.GetComponentInChildren<ParticleSystem>();
        RocketSprite = gameObject.GetComponent<SpriteRenderer>();

        rocketRig = GetComponent<Rigidbody2D>();
        creationTime = Time.time;

        ROCKETS_EXISTS++;
    }

    void Update()
    {
        //Rotate the object to current velocity
        transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.up, rocketRig.velocity));

        //if the rocket flies more than 15 meters from the middle, rocket will be deleted
        if ((transform.position - Vector3.zero).magnitude > 15)
        {
            Destroy(gameObject);
        }
    }

    public void ShootRocket(Vector2 direction)
    {
        rocketRig.velocity = direction * rocketSpeed;
    }

    //Rocket colision handle
    public void OnCollisionEnter2D(Collision2D collision)
    {
        var layer = collision.gameObject.layer;
        // The checks run in order. First the global destroy flag; then reaching the exact limit;
        // then hits on surfaces outside the bullet, rocket, player and enemy layers, which only
        // spark. For those four layers, the rocket explodes only once it is 0.3 s old, and younger
        // hits do nothing. With a limit of 3, the third collision of any kind explodes it.
        rocketCollisionsCount += 1;

        if (DESTROY_ROCKETS)
        {
            DestroyRocket();
        }
        else if (rocketCollisionsCount == rocketCollisionsLimit)
        {
            Explode();
            DestroyRocket();
        }
        else if (!layer.Equals(GameData.BULLET_LAYER) && !layer.Equals(GameData.ROCKET_LAYER) && !layer.Equals(GameData.PLAYER_LAYER) && !layer.Equals(GameData.ENEMY_LAYER))
        {
            var contactPoint = collision.contacts[0];

            Singleton<AudioController>.instance.Play("snd_bazooka_touch_wall");

            // LookRotation orients the hit particles along the contact normal.
            Instantiate(bulletHitParticles, contactPoint.point, Quaternion.LookRotation(contactPoint.normal, Vector3.right));
        }
        else if (Time.time - creationTime >= 0.3f)
        {
            Explode();
            DestroyRocket();

            if (layer.Equals(GameData.BULLET_LAYER))
            {
                // A bullet that sets the rocket off is removed along with it.
                Destroy(collision.gameObject);
            }
        }
    }

    public void Explode()
    {
        if (!exploding)
        {

            // The flag limits each rocket to one blast, even if Explode is called again during the
            // one-second destroy delay.
            exploding = true;

            var nearbyObjects = Physics2D.OverlapCircleAll(transform.position, explosionRadius);

            foreach (Collider2D obj in nearbyObjects)
            {
                //Dont effect objects under the rules

                if (IsObjectAffectedByExplosion(obj.gameObject))
                {
                    var objRig = obj.GetComponent<Rigidbody2D>();
                    if (objRig != null)
                    {
                        // Full power at the centre, falling off linearly to none at the radius.
                        var offset = obj.transform.position - transform.position;
                        // With a radius of 4 and a power of 100, a body 1 unit away gets 75, and
                        // one at 4 units or beyond gets 0.
                        objRig.AddForce(offset.normalized * explosionPower * Mathf.Clamp01(1f - offset.magnitude / explosionRadius));
                    }
                }

                // Explodable components are notified for every overlapped collider, including
                // bullet-layer ones that receive no push.
                ExecuteSpecialBehaviourOnExplosion(obj.gameObject);
            }

            Singleton<AudioController>.instance.Play("snd_bazooka_explode");
            SpawnExplosion();
        }
    }

    bool IsObjectAffectedByExplosion(GameObject gameObject)
    {
        return gameObject.layer != GameData.BULLET_LAYER;
    }

    void ExecuteSpecialBehaviourOnExplosion(GameObject gameObject)
    {
        var explodableComponent = gameObject.GetComponent<Explodable>();
        if (explodableComponent != null)
        {
            explodableComponent.OnExplosion();
        }
    }

    void SpawnExplosion()
    {
        if (explosionParticles == null) return;

        var explosion = Instantiate(explosionParticles, transform.position, Quaternion.identity);
        Destroy(explosion, 2f);
    }

    private void DestroyRocket()
    {
        rocketRig.simulated = false;
        RocketSprite.enabled = false;
        // The sprite, physics and trail emission are switched off, but the object stays for one
        // more second, so particles already emitted remain visible.
        TrailParticle.enableEmission = false;

        Destroy(gameObject, 1);

    }

}
