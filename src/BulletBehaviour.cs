using UnityEngine;

/// <summary>
/// A fired bullet: ricochets off what it hits and is removed after its allowed hits or once far
/// off screen.
/// </summary>
public class BulletBehaviour : MonoBehaviour
{
    /// <summary>
    /// Bullets alive: up in Awake, down in OnDestroy.
    /// </summary>
    public static int BULLETS_EXISTS;
    /// <summary>
    /// While set, the next contact removes the bullet.
    /// </summary>
    public static bool DESTROY_BULLETS;

    private const float MAX_DISTANCE_FROM_CENTER = 20f;

    [SerializeField] private float speed = 25f;
    [SerializeField] private int allowedHits = 3;
    [SerializeField] private HitEmmiter hitEmmiter;

    private Rigidbody2D physicalBody;
    private Vector2 flightVelocity;
    private int hitsCount;

    public float CreationTime { get; private set; }

    private void Awake()
    {
        physicalBody = GetComponent<Rigidbody2D>();
        CreationTime = Time.time;
        BULLETS_EXISTS++;
    }

    public void ShootBullet(Vector2 direction)
    {
        physicalBody.velocity = direction * speed;
        flightVelocity = physicalBody.velocity;
    }

    /// <summary>
    /// Kept before each physics step, since a contact takes the speed into the wall away.
    /// </summary>
    private void FixedUpdate()
    {
        flightVelocity = physicalBody.velocity;
    }

    private void Update()
    {
        if (transform.position.magnitude > MAX_DISTANCE_FROM_CENTER)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (DESTROY_BULLETS)
        {
            Destroy(gameObject);
            return;
        }

        ContactPoint2D contact = collision.contacts[0];
        if (hitEmmiter != null)
        {
            hitEmmiter.Emmit(contact.point, Quaternion.LookRotation(Vector3.forward, contact.normal));
        }

        hitsCount++;
        if (hitsCount > allowedHits)
        {
            Destroy(gameObject);
            return;
        }

        physicalBody.velocity = Vector2.Reflect(flightVelocity, contact.normal);
        flightVelocity = physicalBody.velocity;
    }

    private void OnDestroy()
    {
        BULLETS_EXISTS--;
        GameActions.OnBulletDestroyed.Rise();
    }
}
