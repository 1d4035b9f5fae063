/*
 * Trampoline whose width is clamped between 1.2 and 5. At start, that width is applied to its
 * sprites, legs, collider and broken-state sprite. Hits faster than 0.5 units per second play a
 * short bounce of the top sprite and a sound. OnExplosion breaks it only once: it disables the
 * collider, hides the intact parts, shows the broken sprite and spawns particles along its width.
 */
using System.Collections;
using UnityEngine;

public class TrampolineBehaviour : MonoBehaviour
{
    private float minTrampolineSize = 1.2f;
    private float maxTrampolineSize = 5;

    [SerializeField] BoxCollider2D bouncyCollider;
    [SerializeField] SpriteRenderer bouncyMaterial;
    [SerializeField] SpriteRenderer bottomMaterial;
    [SerializeField] SpriteRenderer springMaterial;

    [SerializeField] GameObject destroyedTrampoline;

    [SerializeField] Transform leftLeg;
    [SerializeField] Transform rightLeg;

    [SerializeField] float trampolineSize = 1.2f;

    [SerializeField] float bounceOffset = 0.1f;

    [SerializeField] GameObject destroyParticles;

    private bool destroyed = false;

    public float MinTrampolineSize => minTrampolineSize;
    public float MaxTrampolineSize => maxTrampolineSize;

    public float TrampolineSize
    {
        get
        {
            return trampolineSize;
        }
        set
        {
            trampolineSize = value;
        }
    }

    private void Start()
    {
        SetSize(trampolineSize);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (destroyed) return;

        if (other.relativeVelocity.magnitude > 0.5f)
        {
            PlayHitAnimation();
        }
    }

    void PlayHitAnimation()
    {
        // Stopping any running bounce first makes rapid hits restart the animation instead of two
        // coroutines moving the top at the same time.
        StopAllCoroutines();
        StartCoroutine(Bounce());

        Singleton<AudioController>.instance.Play("snd_trampoline_jump");
    }

    IEnumerator Bounce()
    {
        bouncyMaterial.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(0.01f);

        // The top rises by bounceOffset for 0.05 s, then returns to rest.
        bouncyMaterial.transform.localPosition = Vector3.up * bounceOffset;

        yield return new WaitForSeconds(0.05f);

        bouncyMaterial.transform.localPosition = Vector3.zero;
    }

    public void OnExplosion()
    {
        DestroyTrampoline();
    }

    private void DestroyTrampoline()
    {
        if (destroyed) return;

        destroyed = true;

        bouncyCollider.enabled = false;
        destroyedTrampoline.SetActive(true);

        bouncyCollider.enabled = false;
        bouncyMaterial.gameObject.SetActive(false);
        bottomMaterial.gameObject.SetActive(false);
        springMaterial.gameObject.SetActive(false);

        // Particles are spaced every half unit. For a width of 2, f is 0.5, 1 and 1.5, which
        // places them at −0.5, 0 and +0.5 from the centre along transform.right. The edges
        // themselves get none.
        for (float f = 0.5f; f < TrampolineSize; f += 0.5f)
        {
            Instantiate(destroyParticles, transform.position - transform.right * (TrampolineSize / 2 - f), Quaternion.identity);
        }
    }

    public void SetSize(float newSize)
    {
        // The width is clamped to 1.2–5, so a request of 7 becomes 5.
        TrampolineSize = Mathf.Clamp(newSize, MinTrampolineSize, MaxTrampolineSize);

        bouncyMaterial.size = new Vector2(TrampolineSize, bouncyMaterial.size.y);
        // The bottom and spring sprites are 0.05 and 0.1 narrower than the top.
        bottomMaterial.size = new Vector2(TrampolineSize - 0.05f, bottomMaterial.size.y);
        springMaterial.size = new Vector2(TrampolineSize - 0.1f, springMaterial.size.y);

        // The legs sit at half the width on each side, so a width of 3 places them at −1.5 and
        // 1.5.
        leftLeg.localPosition = new Vector3(-trampolineSize * 0.5f, leftLeg.localPosition.y, 0);
        rightLeg.localPosition = new Vector3(trampolineSize * 0.5f, rightLeg.localPosition.y, 0);

        bouncyCollider.size = new Vector2(TrampolineSize, bouncyCollider.size.y);
        destroyedTrampoline.GetComponent<SpriteRenderer>().size = new Vector2(TrampolineSize, destroyedTrampoline.GetComponent<SpriteRenderer>().size.y);
    }
}
