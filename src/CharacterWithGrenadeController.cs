/*
 * Grenade-throwing player character. While aiming, the arm points along the aim vector and
 * ThrowTrajectory previews the path. On release the arm spins one full turn in a coroutine, then a
 * grenade is thrown with the aim vector scaled by 0.9375. A release during a running spin throws
 * the pending grenade at once and starts a new spin. Life loss goes through CharacterLifes and
 * then plays blood particles.
 */
using UnityEngine;

public class CharacterWithGrenadeController : MonoBehaviour
{
    [Header("Character Transforms")]
    public Transform shootPoint;
    public Transform armTransform;

    [Header("Prefabs")]
    public GameObject grenadePrefab;

    private GameObject loadedGrenade;

    private ThrowTrajectory throwTrajectory;

    private const float throwForceMultiplier = 0.9375f;

    private const float armSwingingSpeed = 2000f;

    private Vector3 currentThrowForce;

    private Coroutine armSwingingCoroutine;

    public CharacterLifes characterLifes;
    public ParticleSystem bloodParticles;

    private void Awake()
    {
        throwTrajectory = GetComponent<ThrowTrajectory>();
    }

    private void ThrowGrenade(Vector3 throwForce)
    {
        SpawnGrenade();

        if (loadedGrenade != null)
        {
            loadedGrenade.transform.position = shootPoint.position;
            // Uses the same multiplier as ShowTrajectory, so the preview matches the real throw.
            loadedGrenade.GetComponent<GrenadeBehaviour>().ThrowGrenade(throwForce * throwForceMultiplier);
            GameActions.OnPlayerShoot.Rise();
        }

        // The sound plays even when no grenade was spawned, but OnPlayerShoot is raised only for a
        // spawned one.
        Singleton<AudioController>.instance.Play("snd_grenade_throw");
    }

    private void SpawnGrenade()
    {
        loadedGrenade = Instantiate(grenadePrefab);
        // The new grenade is parked at (150,150,150) until ThrowGrenade moves it to the shoot
        // point.
        loadedGrenade.transform.position = Vector3.one * 150f;
    }

    public void OnAimBegin(Vector3 position)
    {
        Singleton<AudioController>.instance.Play("snd_start_aiming");
        UpdateArm(position);
        ShowTrajectory(position);
    }

    public void OnAimUpdate(Vector3 position)
    {
        UpdateArm(position);
        ShowTrajectory(position);
    }

    public void OnAimEnd(Vector3 position)
    {
        UpdateArm(position);
        // The aim value is passed on as the throw force vector itself, not as a point relative to
        // the arm.
        SwingArmAndThrowGrenade(position);
        throwTrajectory.HideTrajectoryPoints();
    }

    private void SwingArmAndThrowGrenade(Vector3 throwForce)
    {
        // A running swing is cut short and its stored force is thrown at once, so an earlier
        // release still produces its grenade.
        if (armSwingingCoroutine != null)
        {
            StopCoroutine(armSwingingCoroutine);
            armSwingingCoroutine = null;
            ThrowGrenade(currentThrowForce);
        }

        armSwingingCoroutine = StartCoroutine(ArmSwing(throwForce));
        // Kept so that a later interrupting release can throw this grenade.
        currentThrowForce = throwForce;
    }

    private void ShowTrajectory(Vector3 throwForce)
    {
        // Mass comes from the prefab, because no grenade instance exists while aiming.
        throwTrajectory.ShowGrenadeThrowTrajectory(shootPoint.position, throwForce * throwForceMultiplier, grenadePrefab.GetComponent<Rigidbody2D>().mass);
    }

    private void UpdateArm(Vector3 lookAt)
    {
        // The aim vector is used directly as a direction, measured from straight down; for
        // example, (1,0,0) gives 90 degrees.
        float angle = Vector3.SignedAngle(Vector3.down, lookAt, Vector3.forward);
        armTransform.rotation = Quaternion.Euler(0, 0, angle);
    }

    private Vector3 GetShootDirection(Vector3 lookAt)
    {
        Vector3 position = armTransform.position;
        lookAt = position + ((lookAt - position).normalized * 2f);
        lookAt -= position;
        return lookAt;
    }

    public void OnExplosion()
    {
        OnLifeLost(transform.position + Vector3.up);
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

    private System.Collections.IEnumerator ArmSwing(Vector3 throwForce)
    {
        float angleToSwing = 360;
        float startAngle = armTransform.rotation.eulerAngles.z;

        while (angleToSwing > 0)
        {
            // 2000 degrees per second times the fixed step. At a 0.02 s step that is 40 degrees
            // per step, so the 360 degrees take 9 steps.
            float angleDiff = armSwingingSpeed * Time.fixedDeltaTime;
            angleToSwing -= angleDiff;
            // Decreasing z turns the arm clockwise.
            armTransform.rotation = Quaternion.Euler(0, 0, armTransform.rotation.eulerAngles.z-angleDiff);

            yield return new WaitForFixedUpdate();
        }

        // Snaps back to the starting angle, discarding any overshoot.
        armTransform.rotation = Quaternion.Euler(0, 0, startAngle);

        ThrowGrenade(throwForce);
        // Cleared after the throw so the next release does not treat this swing as pending.
        armSwingingCoroutine = null;

    }
}
