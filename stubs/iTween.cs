// Stand-in for iTween, the tweening library: MoveTo, ScaleTo, PunchRotation and Stop, each tween an iTween component on its object.
using System;
using System.Collections;
using UnityEngine;

/// <summary>One running tween. Arguments come in a Hashtable (keys case-insensitive): position / scale / amount, time
/// (default 1 s), delay, islocal, easetype (default easeOutExpo), oncomplete, oncompletetarget (default the tweened
/// object), oncompleteparams. When it starts (after its delay) it replaces a running tween of the same kind on the object;
/// when done it sets the exact target, sends oncomplete and destroys itself.</summary>
public class iTween : MonoBehaviour
{
    /// <summary>The easing curves the game asks for.</summary>
    public enum EaseType { easeInCubic, easeOutCubic, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack }

    enum Kind { Move, Scale, PunchRotation }

    Kind kind;
    Hashtable args;
    Vector3 from, to;
    Quaternion rotationFrom;
    float time = 1f, delay, clock;
    bool isLocal, running, finished;
    EaseType easeType = EaseType.easeOutExpo;

    public static Hashtable Hash(params object[] args) {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    /// <summary>Shakes the local rotation by amount (degrees per axis), dying away, back to where it was.</summary>
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchRotation); }

    /// <summary>Ends every tween on the object where it is, without oncomplete.</summary>
    public static void Stop(GameObject target) {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, Kind kind) {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable();
        foreach (DictionaryEntry e in args) tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        if (tween.args["time"] != null) tween.time = Convert.ToSingle(tween.args["time"]);
        if (tween.args["delay"] != null) tween.delay = Convert.ToSingle(tween.args["delay"]);
        if (tween.args["islocal"] != null) tween.isLocal = Convert.ToBoolean(tween.args["islocal"]);
        if (tween.args["easetype"] is EaseType ease) tween.easeType = ease;
    }

    void Dispose() {
        if (finished) return;
        finished = true;
        Destroy(this);
    }

    void Update() {
        if (finished) return;
        clock += Time.deltaTime;
        if (!running) {
            if (clock + 1e-4f < delay) return;
            clock -= delay;
            Begin();
        }
        float t = time > 0f ? clock / time : 1f;
        if (t + 1e-4f < 1f) { Apply(t); return; }
        Apply(1f);
        Complete();
    }

    void Begin() {
        running = true;
        foreach (iTween other in GetComponents<iTween>()) {
            if (other == this || other.finished || !other.running || other.kind != kind) continue;
            if (kind == Kind.PunchRotation) transform.localRotation = other.rotationFrom;
            other.Dispose();
        }
        switch (kind) {
            case Kind.Move:
                from = isLocal ? transform.localPosition : transform.position;
                to = args["position"] is Vector3 p ? p : from;
                break;
            case Kind.Scale:
                from = transform.localScale;
                to = args["scale"] is Vector3 scale ? scale : from;
                break;
            case Kind.PunchRotation:
                rotationFrom = transform.localRotation;
                to = args["amount"] is Vector3 a ? a : Vector3.zero;
                break;
        }
    }

    void Apply(float t) {
        switch (kind) {
            case Kind.Move:
                Vector3 v = t >= 1f ? to : from + (to - from) * Ease(easeType, t);
                if (isLocal) transform.localPosition = v; else transform.position = v;
                break;
            case Kind.Scale:
                transform.localScale = t >= 1f ? to : from + (to - from) * Ease(easeType, t);
                break;
            case Kind.PunchRotation:
                transform.localRotation = t >= 1f ? rotationFrom : rotationFrom * Quaternion.Euler(to * Punch(t));
                break;
        }
    }

    void Complete() {
        Dispose();
        if (!(args["oncomplete"] is string method)) return;
        GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
        if (receiver) receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A shake that starts at 0, swings to either side and dies away to 0 at t = 1.</summary>
    static float Punch(float t) { return t <= 0f || t >= 1f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * Mathf.PI / 0.3f); }

    /// <summary>The eased fraction of the way for t in [0, 1]: 0 at the start, 1 at the end (the back eases overshoot in between).</summary>
    static float Ease(EaseType type, float t) {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        const float back = 1.70158f;
        switch (type) {
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return Out(t, x => x * x * x);
            case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo: return InOut(t, x => Mathf.Pow(2f, 10f * (x - 1f)));
            case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack: return Out(t, x => x * x * ((back + 1f) * x - back));
            default: return t;
        }
    }

    /// <summary>The ease-out of an ease-in curve (its mirror image).</summary>
    static float Out(float t, Func<float, float> easeIn) { return 1f - easeIn(1f - t); }
    /// <summary>Ease-in over the first half, its ease-out over the second.</summary>
    static float InOut(float t, Func<float, float> easeIn) { return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f; }
}
