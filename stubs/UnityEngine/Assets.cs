// Stand-in for Unity's assets and renderers: Sprite, Texture2D, AudioClip, TextAsset,
// SpriteRenderer, MeshRenderer, ParticleSystem, Animator, AudioSource, AudioLowPassFilter, Gizmos.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 in this stub, whereas Unity gives the clip's duration in seconds.
        /// </summary>
        public float length => 0f;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission = true;
        /// <summary>
        /// Only sets isPlaying here and emits nothing, whereas Unity starts emitting particles.
        /// </summary>
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    /// <summary>Records triggers; an event the host lists for a trigger sends its message after the clip's time.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, (float, string)> events = new Dictionary<string, (float, string)>();

        public void AddEvent(string trigger, float time, string message) => events[trigger] = (time, message);

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (events.TryGetValue(name, out var e) && GetComponent<MonoBehaviour>() is MonoBehaviour mb)
                mb.StartCoroutine(SendLater(e.Item1, e.Item2));
        }

        IEnumerator SendLater(float time, string message)
        {
            yield return new WaitForSeconds(time);
            SendMessage(message);
        }

    }

    /// <summary>Prints "sound clip" when it plays and "stop clip" when a playing source stops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>
        /// Stays true after Play until Stop is called, because no clip ever ends here; Unity clears
        /// it when a non-looping clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Engine.Print("sound " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) Engine.Print("sound " + oneShot.name);
        }

        public void Stop()
        {
            if (isPlaying && clip != null) Engine.Print("stop " + clip.name);
            isPlaying = false;
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 22000f;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing here, unlike Unity, which draws a wire sphere in the editor's Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
