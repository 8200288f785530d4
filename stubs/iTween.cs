// Stand-in for the iTween animation library: not the real one. A tween is a component on its
// target that moves, scales or rotates it over frames (Time.deltaTime) and then sends
// "oncomplete" by name to "oncompletetarget" (or the target itself).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeOutExpo, easeOutQuint }

    /// <summary>Every running tween; clearing it stops them all.</summary>
    public static readonly List<iTween> tweens = new List<iTween>();

    string kind;
    Hashtable args;
    Vector3 from, to;
    float duration, elapsed;
    bool paused;

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
    public static void MoveBy(GameObject target, Hashtable args) { Add(target, "moveby", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
    public static void RotateAdd(GameObject target, Hashtable args) { Add(target, "rotate", args); }

    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) t.End();
    }
    public static void Pause() { foreach (var t in tweens) t.paused = true; }
    public static void Resume() { foreach (var t in tweens) t.paused = false; }

    static void Add(GameObject target, string kind, Hashtable args)
    {
        foreach (var old in target.GetComponents<iTween>())
            if (old.kind == kind || (old.kind.StartsWith("move") && kind.StartsWith("move"))) old.End();
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = (Hashtable)args.Clone();
        var tr = target.transform;
        switch (kind)
        {
            case "move": t.from = tr.position; t.to = (Vector3)args["position"]; break;
            case "moveby": t.from = tr.position; t.to = tr.position + (Vector3)args["amount"]; break;
            case "scale": t.from = tr.localScale; t.to = (Vector3)args["scale"]; break;
            default: t.from = tr.localEulerAngles; t.to = t.from + new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z")); break;
        }
        // The duration comes only from speed or time; keys such as delay and looptype are never
        // read here, unlike iTween, which waits for delay and repeats by looptype.
        t.duration = args.ContainsKey("speed") ? Vector3.Distance(t.from, t.to) / Get(args, "speed") : args.ContainsKey("time") ? Get(args, "time") : 1;
        tweens.Add(t);
    }

    static float Get(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0;
    }

    void Update()
    {
        if (!tweens.Contains(this)) { End(); return; }
        if (paused) return;
        elapsed += Time.deltaTime;
        float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        Apply(Vector3.Lerp(from, to, Ease(p)));
        if (p < 1) return;
        End();
        var name = args["oncomplete"] as string;
        if (string.IsNullOrEmpty(name)) return;
        var target = args["oncompletetarget"] as GameObject ?? gameObject;
        target.SendMessage(name, args["oncompleteparams"]);
    }

    float Ease(float p)
    {
        // With no easetype the stub eases linearly, unlike iTween, whose default is easeOutExpo.
        switch ((EaseType)(args["easetype"] ?? EaseType.linear))
        {
            case EaseType.easeOutCubic: return 1 - Mathf.Pow(1 - p, 3);
            case EaseType.easeOutQuint: return 1 - Mathf.Pow(1 - p, 5);
            case EaseType.easeOutExpo: return p >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * p);
            default: return p;
        }
    }

    void Apply(Vector3 v)
    {
        if (kind == "scale") transform.localScale = v;
        else if (kind == "rotate") transform.localEulerAngles = v;
        else transform.position = v;
    }

    void End()
    {
        tweens.Remove(this);
        if (!destroyed) Destroy(this);
    }
}
