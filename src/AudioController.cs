/*
 * Loads every clip under Resources/Sounds into a dictionary keyed by clip name, then plays effects
 * either through one shared source or through a new source per looped or emitter-bound sound.
 * Those new sources stay in a list until StopSounds stops and destroys them by clip name. A child
 * object carries the background music source and its low-pass filter. The music volume is set at
 * once or faded by one coroutine at a time. Awake creates all sources, so it must run before any
 * other call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips of Resources/Sounds by name. Effects are silent while sound is off and the
/// background music while music is off.
/// </summary>
public class AudioController : MonoBehaviour
{
    private const string SOUNDS_FOLDER = "Sounds";
    private const string BACKGROUND_MUSIC = "snd_background_music";
    private const float NO_FILTER_CUTOFF = 22000f;

    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    private List<AudioSource> loopSources = new List<AudioSource>();

    private AudioSource effectsSource;
    private AudioSource backgroundSource;
    private AudioLowPassFilter backgroundFilter;
    private Coroutine volumeCoroutine;

    private void Awake()
    {
        foreach (AudioClip clip in Resources.LoadAll<AudioClip>(SOUNDS_FOLDER))
        {
            // When two clips share a name, the one loaded later replaces the earlier.
            clips[clip.name] = clip;
        }

        effectsSource = gameObject.AddComponent<AudioSource>();

        GameObject background = new GameObject("BackgroundMusic");
        background.transform.parent = transform;
        backgroundSource = background.AddComponent<AudioSource>();
        backgroundFilter = background.AddComponent<AudioLowPassFilter>();
        // A 22000 Hz cutoff sits at the top of the audible range, so the music starts out
        // effectively unfiltered.
        backgroundFilter.cutoffFrequency = NO_FILTER_CUTOFF;
    }

    public void Play(string soundName)
    {
        Play(soundName, null, false, false);
    }

    /// <summary>
    /// The emitter, when given, holds the source; a random pitch varies it by up to a tenth; a
    /// looped sound plays until StopSounds.
    /// </summary>
    public void Play(string soundName, GameObject emitter, bool randomPitch, bool loop)
    {
        AudioClip clip;
        // With sound off or an unknown name the call does nothing and reports nothing.
        if (!Singleton<UserPreferences>.instance.playerData.sound || !clips.TryGetValue(soundName, out clip))
        {
            return;
        }

        AudioSource source = effectsSource;
        if (loop || emitter != null)
        {
            // A source on the emitter moves with it. A looped sound without an emitter gets its
            // own source on this object. Every source made here is tracked, looped or not.
            source = (emitter != null ? emitter : gameObject).AddComponent<AudioSource>();
            loopSources.Add(source);
        }

        // Random.Range with floats includes both ends, so the pitch lies in 0.9 to 1.1.
        source.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;

        if (source == effectsSource)
        {
            // PlayOneShot lets overlapping effects share the one source without cutting each other
            // off.
            source.PlayOneShot(clip);
            return;
        }

        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    public void StopSounds(string soundName)
    {
        // FindAll returns a copy, so removing from loopSources inside the loop is allowed. Entries
        // whose object was destroyed compare equal to null and are dropped too. Because ||
        // short-circuits, clip.name is only read on live sources.
        foreach (AudioSource source in loopSources.FindAll(x => x == null || x.clip.name == soundName))
        {
            if (source != null)
            {
                source.Stop();
                Destroy(source);
            }
            loopSources.Remove(source);
        }
    }

    /// <summary>
    /// How many known clips start with the prefix, e.g. three for "snd_death_good_guy_".
    /// </summary>
    public int CalculateSoundCount(string prefix)
    {
        int count = 0;
        foreach (string clipName in clips.Keys)
        {
            if (clipName.StartsWith(prefix))
            {
                count++;
            }
        }
        return count;
    }

    public bool IsBackgroundPlaying()
    {
        return backgroundSource.isPlaying;
    }

    public void PlayBackgroundMusicInLoop()
    {
        AudioClip clip;
        if (!clips.TryGetValue(BACKGROUND_MUSIC, out clip))
        {
            return;
        }

        backgroundSource.clip = clip;
        backgroundSource.loop = true;
        // With music off the track still plays at volume 0, so IsBackgroundPlaying stays true and
        // a later volume change is enough to make it heard.
        backgroundSource.volume = Singleton<UserPreferences>.instance.playerData.music ? 1f : 0f;
        backgroundSource.Play();
    }

    /// <summary>
    /// Moves the music volume there over time seconds of real time, or at once for 0. With music
    /// off it stays at 0.
    /// </summary>
    public void SetBackgroundVolume(float volume, float time = 1f)
    {
        if (!Singleton<UserPreferences>.instance.playerData.music)
        {
            volume = 0f;
        }

        if (volumeCoroutine != null)
        {
            // Only one fade runs at a time, so a new call replaces any fade in progress.
            StopCoroutine(volumeCoroutine);
        }

        if (time <= 0f)
        {
            backgroundSource.volume = volume;
            return;
        }

        volumeCoroutine = StartCoroutine(ChangeVolume(volume, time));
    }

    private IEnumerator ChangeVolume(float volume, float time)
    {
        // The fade starts from the current volume, so a new fade continues from wherever an
        // interrupted one stopped.
        float startVolume = backgroundSource.volume;
        float elapsed = 0f;

        while (elapsed < time)
        {
            // Unscaled time keeps the fade moving while Time.timeScale is 0. Lerp clamps its
            // factor, so with time 1 and elapsed 1.02 the last step lands exactly on the target.
            elapsed += Time.unscaledDeltaTime;
            backgroundSource.volume = Mathf.Lerp(startVolume, volume, elapsed / time);
            yield return null;
        }
    }

    public void SetBackgroundLowPassFilter(float cutoff)
    {
        backgroundFilter.cutoffFrequency = cutoff;
    }

    public void ResetBackgroundLowPassFilter()
    {
        backgroundFilter.cutoffFrequency = NO_FILTER_CUTOFF;
    }
}
