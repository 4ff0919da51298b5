// Stand-in for iTween: MoveTo/MoveFrom, ScaleTo/ScaleFrom and FadeTo as components that run over simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Each tween is an iTween component on the object it moves. Keys read from the Hashtable: "position", "scale",
// "alpha", "time" (seconds, default 1), "islocal" (move the local position; default false, the world position),
// "easetype" (an EaseType or its name; default easeOutExpo), "oncomplete" (a method name sent with SendMessage),
// "oncompletetarget" (default: the tweened object) and "oncompleteparams". A new tween of the same kind
// (move, scale, fade) on an object replaces the running one.
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only four ease types exist here. iTween's own EaseType has many more, such as linear and
    /// spring; ParseEase turns those names into easeOutExpo with a warning.
    /// </summary>
    public enum EaseType { easeOutExpo, easeInOutCubic, easeInOutBack, easeOutBounce }

    enum Kind { Move, Scale, Fade }

    Kind FKind;
    bool FLocal;
    Vector3 FFrom, FTo;
    float FAlpha;
    readonly List<KeyValuePair<Component, float>> FFaded = new List<KeyValuePair<Component, float>>();   // target, start alpha
    float FTime, FElapsed;
    EaseType FEase;
    string FOnComplete;
    GameObject FOnComplete_Target;
    object FOnComplete_Params;
    bool FStopped;

    public static Hashtable Hash(params object[] args)
    {
        // An odd count throws here, whereas iTween logs an error and returns null.
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs key and value pairs");
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false); }

    // Stops every tween on the object (not its children) where it is.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
    }

    void Halt()
    {
        FStopped = true;
        Destroy(this);
    }

    /// <summary>
    /// Keys such as "delay", "looptype", "speed", "onstart" and "onupdate" are ignored here, while
    /// iTween honours them, so a tween here starts at once and runs a single time.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
    {
        foreach (iTween old in target.GetComponents<iTween>()) if (old.FKind == kind && !old.FStopped) old.Halt();
        iTween tween = target.AddComponent<iTween>();
        tween.FKind = kind;
        tween.FLocal = args["islocal"] is bool local && local;
        tween.FTime = args["time"] == null ? 1f : Convert.ToSingle(args["time"]);
        tween.FEase = ParseEase(args["easetype"]);
        tween.FOnComplete = args["oncomplete"] as string;
        tween.FOnComplete_Target = args["oncompletetarget"] as GameObject ?? target;
        tween.FOnComplete_Params = args["oncompleteparams"];
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 position = tween.FLocal ? t.localPosition : t.position;
                Vector3 given = args["position"] is Vector3 p ? p : position;
                tween.FFrom = from ? given : position;
                tween.FTo = from ? position : given;
                break;
            case Kind.Scale:
                Vector3 scale = args["scale"] is Vector3 s ? s : t.localScale;
                tween.FFrom = from ? scale : t.localScale;
                tween.FTo = from ? t.localScale : scale;
                break;
            case Kind.Fade:
                tween.FAlpha = args["alpha"] == null ? 0f : Convert.ToSingle(args["alpha"]);
                foreach (SpriteRenderer r in target.GetComponentsInChildren<SpriteRenderer>(true))
                    tween.FFaded.Add(new KeyValuePair<Component, float>(r, r.color.a));
                foreach (Graphic g in target.GetComponentsInChildren<Graphic>(true))
                    tween.FFaded.Add(new KeyValuePair<Component, float>(g, g.color.a));
                break;
        }
        if (from) tween.Apply(0f);
    }

    static EaseType ParseEase(object value)
    {
        if (value == null) return EaseType.easeOutExpo;
        if (value is EaseType ease) return ease;
        if (value is string name && Enum.TryParse(name, true, out EaseType parsed) && Enum.IsDefined(typeof(EaseType), parsed)) return parsed;
        Debug.LogWarning("iTween: unknown easetype \"" + value + "\", easeOutExpo used");
        return EaseType.easeOutExpo;
    }

    void Update()
    {
        if (FStopped) return;
        FElapsed += Time.deltaTime;
        bool done = FElapsed >= FTime - 1e-4f;
        Apply(done ? 1f : FElapsed / FTime);
        if (!done) return;
        Halt();
        if (!string.IsNullOrEmpty(FOnComplete) && FOnComplete_Target != null) FOnComplete_Target.SendMessage(FOnComplete, FOnComplete_Params);
    }

    void Apply(float t)
    {
        float e = t >= 1f ? 1f : Ease(FEase, t);
        switch (FKind)
        {
            case Kind.Move:
                Vector3 p = Vector3.LerpUnclamped(FFrom, FTo, e);
                if (FLocal) transform.localPosition = p; else transform.position = p;
                break;
            case Kind.Scale:
                transform.localScale = Vector3.LerpUnclamped(FFrom, FTo, e);
                break;
            case Kind.Fade:
                foreach (KeyValuePair<Component, float> f in FFaded)
                {
                    float a = f.Value + (FAlpha - f.Value) * e;
                    if (f.Key is SpriteRenderer r && r != null) { Color c = r.color; c.a = a; r.color = c; }
                    else if (f.Key is Graphic g && g != null) { Color c = g.color; c.a = a; g.color = c; }
                }
                break;
        }
    }

    // Eased progress for t in [0, 1): 0 at the start, 1 at the end (the back and bounce eases overshoot on the way).
    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeOutExpo:
                return 1f - MathF.Pow(2f, -10f * t);
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
            case EaseType.easeInOutBack:
                const float k = 1.70158f * 1.525f;
                return t < 0.5f
                    ? 2f * t * t * ((k + 1f) * 2f * t - k)
                    : 1f + 2f * (t - 1f) * (t - 1f) * ((k + 1f) * (2f * t - 2f) + k);
            case EaseType.easeOutBounce:
                const float n = 7.5625f, d = 2.75f;
                if (t < 1f / d) return n * t * t;
                if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                t -= 2.625f / d;
                return n * t * t + 0.984375f;
            default:
                return t;
        }
    }
}
