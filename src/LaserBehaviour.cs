/*
 * Laser beam that raycasts along its transform's down axis every physics step. It stretches its
 * sprites, collider and end particles to the hit distance, or to 20 units when nothing is hit.
 * Objects with a LaserEffector that enter the beam are told to react. Sound state is static and
 * shared by all lasers: one flag for the idle loop, and an interaction loop that plays while
 * LaserSoundBehaviours, counted by InteractionSoundPlaying, holds at least one laser. A laser
 * registers when something enters it or when its beam length differs from its starting length by
 * more than 0.2. It unregisters when the length returns or the laser is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LaserBehaviour : MonoBehaviour
{
    [SerializeField] bool PerformExplosion;

    [SerializeField] Transform beamTransform;
    [SerializeField] SpriteRenderer beamSpriteRenderer;

    [SerializeField] BoxCollider2D beamCollider;
    [SerializeField] SpriteRenderer shineSpriteRenderer;

    [SerializeField] Transform laserEndParticles;

    [SerializeField] float initialDistance;

    private float BeamDistance => beamSpriteRenderer.size.y;

    private static bool SoundPlaying = false;
    private static int InteractionSoundPlaying = 0;
    static List<LaserBehaviour> LaserSoundBehaviours = new List<LaserBehaviour>();

    private void Awake()
    {
        // Each laser's Awake resets the shared interaction registry and counter, so counting
        // starts over from this point.
        LaserSoundBehaviours.Clear();
        InteractionSoundPlaying = 0;
    }

    private void Start()
    {
        PlayLaserIdleSound();

        UpdateBeamSize();

        // PlayBeamSound compares the current length against this starting length to tell whether
        // something is blocking the beam.
        initialDistance = BeamDistance;
    }

    private static void PlayLaserIdleSound()
    {
        if (!SoundPlaying)
        {
            Singleton<AudioController>.instance.Play("snd_laser_idle", null, false, true);
            SoundPlaying = true;
        }
    }

    private void PauseLaserIdleSound()
    {
        if (SoundPlaying)
        {
            Singleton<AudioController>.instance.StopSounds("snd_laser_idle");
            SoundPlaying = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var laserEffector = other.gameObject.GetComponent<LaserEffector>();

        if (!laserEffector) return;

        laserEffector.OnLaserEnter(PerformExplosion);

        PlayInteractionSound();
    }

    private void PlayInteractionSound()
    {
        // The list allows each laser to register only once, so the counter equals the number of
        // distinct registered lasers and the loop starts only on the first.
        if (LaserSoundBehaviours.Contains(this)) return;

        InteractionSoundPlaying++;
        LaserSoundBehaviours.Add(this);

        if (InteractionSoundPlaying == 1)
            Singleton<AudioController>.instance.Play("snd_laser_interaction_loop", null, false, true);
    }

    void StopSoundPlaying()
    {
        if (!LaserSoundBehaviours.Contains(this)) return;

        InteractionSoundPlaying--;
        LaserSoundBehaviours.Remove(this);

        InteractionSoundPlaying = Mathf.Max(InteractionSoundPlaying, 0);

        if (InteractionSoundPlaying == 0)
        {
            Singleton<AudioController>.instance.StopSounds("snd_laser_interaction_loop");
        }
    }

    private void FixedUpdate()
    {
        UpdateBeam();
    }

    private void UpdateBeam()
    {
        UpdateBeamSize();
        PlayBeamSound();
    }

    private void UpdateBeamSize()
    {
        var raycast = Physics2D.Raycast(beamTransform.position, -beamTransform.up, 20f);

        if (raycast.collider != null)
        {
            // Resizing is skipped when the hit distance already matches the current length.
            if (raycast.distance != BeamDistance)
            {
                SetBeamSize(raycast.distance);
            }
        }
        else
        {
            SetBeamSize(20f);
        }
    }

    private void SetBeamSize(float distance)
    {
        beamSpriteRenderer.size = new Vector2(beamSpriteRenderer.size.x, distance);
        shineSpriteRenderer.size = new Vector2(shineSpriteRenderer.size.x, distance);

        laserEndParticles.localPosition = -Vector3.up * distance;

        beamCollider.size = new Vector2(beamCollider.size.x, distance);
        // The collider extends downward from the emitter. For a distance of 4, its size is 4 and
        // its offset is −2, so it spans 0 to −4 along local y.
        beamCollider.offset = new Vector2(beamCollider.offset.x, -distance / 2f);
    }

    private void PlayBeamSound()
    {
        // Example: a starting length of 6 and a current length of 5.5 differ by 0.5, which is over
        // 0.2, so this laser joins the interaction loop.
        if (Mathf.Abs(BeamDistance - initialDistance) > 0.2f)
        {
            PlayInteractionSound();
        }
        else
        {
            StopSoundPlaying();
        }
    }

    public void Explode()
    {

    }

    private void OnDestroy()
    {
        PauseLaserIdleSound();
        StopSoundPlaying();
    }
}
