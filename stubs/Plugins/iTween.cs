// Stand-in for the iTween tweening plug-in: ValueTo tweens from -> to over time with the named
// ease, sending onupdate every frame and oncomplete at the end to the target object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo, easeInBack, easeOutBack, easeInOutBack }

    float from, to, time = 1f, elapsed;
    string onUpdate, onComplete;
    EaseType ease = EaseType.easeOutExpo;
    bool ignoreTimeScale;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        // Only from, to, time, easetype, onupdate, oncomplete and ignoretimescale are read here,
        // so keys iTween honours, such as delay, looptype or onupdatetarget, have no effect, and
        // messages always go to the target itself.
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("easetype")) tween.ease = args["easetype"] is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString());
        tween.onUpdate = args["onupdate"] as string;
        tween.onComplete = args["oncomplete"] as string;
        tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
    }

    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>()) { tween.enabled = false; Destroy(tween); }
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
        if (onUpdate != null) SendMessage(onUpdate, from + (to - from) * Ease(t));
        if (t < 1f) return;
        enabled = false;
        Destroy(this);
        if (onComplete != null) SendMessage(onComplete);
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
            case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
            case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
            case EaseType.easeOutBack: return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
            case EaseType.easeInOutBack: return t < 0.5f ? 2 * t * t * ((s * 1.525f + 1) * 2 * t - s * 1.525f) : 1 + 2 * (t - 1) * (t - 1) * ((s * 1.525f + 1) * 2 * (t - 1) + s * 1.525f);
            default: return t >= 1f ? 1f : 1 - Mathf.Pow(2, -10 * t);
        }
    }
}
