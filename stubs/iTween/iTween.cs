// Stand-in for iTween, the tweening library: each call adds a tween to the object that moves, scales,
// rotates or fades it over "time" seconds of game time after "delay", in local space when "islocal" is
// set, loops with "looptype", then sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" or
// to the object itself. Easing curves are not reproduced: every tween is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Rotate, Fade }
    Kind kind;
    Hashtable args;
    Vector3 from, to;
    Vector3[] path;
    float time = 1, delay, elapsed;
    bool local, loop, begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd argument count silently drops the last key here, whereas iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null) return;
        iTween tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args;
        if (args.Contains("time")) tw.time = System.Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tw.delay = System.Convert.ToSingle(args["delay"]);
        tw.local = (args.Contains("islocal") && (bool)args["islocal"]) || (string)args["space"] == "local";
        tw.loop = args.Contains("looptype") && (string)args["looptype"] != "none";
        if (tw.delay <= 0) tw.Begin();
    }

    float Get(string key, float current) { return args.Contains(key) ? System.Convert.ToSingle(args[key]) : current; }
    Vector3 Read(string key, Vector3 current)
    {
        if (args.Contains(key)) return args[key] is Transform ? ((Transform)args[key]).position : (Vector3)args[key];
        return new Vector3(Get("x", current.x), Get("y", current.y), Get("z", current.z));
    }

    Vector3 Current()
    {
        switch (kind)
        {
            case Kind.Move: return local ? transform.localPosition : transform.position;
            case Kind.Scale: return transform.localScale;
            case Kind.Rotate: return local ? transform.localEulerAngles : transform.eulerAngles;
            default: return new Vector3(Alpha(), 0, 0);
        }
    }

    void Begin()
    {
        begun = true;
        from = Current();
        switch (kind)
        {
            case Kind.Move:
                if (args.Contains("path"))
                {
                    object[] pts = (object[])args["path"];
                    path = new Vector3[pts.Length];
                    for (int i = 0; i < pts.Length; i++) path[i] = pts[i] is Transform ? ((Transform)pts[i]).position : (Vector3)pts[i];
                    from = path[0]; to = path[path.Length - 1];
                }
                else if (args.Contains("amount") || IsBy) to = from + (args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(Get("x", 0), Get("y", 0), Get("z", 0)));
                else to = Read("position", from);
                break;
            case Kind.Scale: to = Read("scale", from); break;
            case Kind.Rotate: to = Read("rotation", from); break;
            case Kind.Fade: to = new Vector3(Get("alpha", 0), 0, 0); break;
        }
        if (args.Contains("from")) { Vector3 f = to; to = from; from = f; Apply(0); }
    }

    bool IsBy { get { return args.Contains("by"); } }

    void Update()
    {
        float dt = Time.deltaTime;
        if (!begun) { delay -= dt; if (delay > 0) return; Begin(); }
        elapsed += dt;
        float t = time <= 0 ? 1 : elapsed / time;
        if (loop)
        {
            // Any looptype other than "none" plays back and forth here, whereas in iTween only
            // "pingPong" does so and "loop" restarts from the start.
            float cycle = t % 2;
            Apply(cycle <= 1 ? cycle : 2 - cycle);
            return;
        }
        Apply(Mathf.Clamp(t, 0, 1));
        if (t < 1) return;
        Destroy(this);
        if (args.Contains("oncomplete"))
        {
            GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
        }
    }

    void Apply(float t)
    {
        Vector3 v = Vector3.Lerp(from, to, t);
        if (path != null && path.Length > 2)
        {
            float seg = t * (path.Length - 1);
            int i = Mathf.Clamp(Mathf.FloorToInt(seg), 0, path.Length - 2);
            // The path is followed in straight segments here, not along iTween's curved path.
            v = Vector3.Lerp(path[i], path[i + 1], seg - i);
        }
        switch (kind)
        {
            case Kind.Move: if (local) transform.localPosition = v; else transform.position = v; break;
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Rotate: if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            case Kind.Fade:
                foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
                {
                    Color c = r.material.color;
                    r.material.color = new Color(c.r, c.g, c.b, v.x);
                }
                break;
        }
    }

    float Alpha() { Renderer r = GetComponentInChildren<Renderer>(); return r != null ? r.material.color.a : 1; }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void MoveBy(GameObject target, Hashtable args) { args["by"] = true; Launch(target, Kind.Move, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleFrom(GameObject target, Hashtable args) { args["from"] = true; Launch(target, Kind.Scale, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }
    public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
    public static void FadeFrom(GameObject target, Hashtable args) { args["from"] = true; Launch(target, Kind.Fade, args); }
    public static void Stop(GameObject target)
    {
        foreach (iTween tw in target.GetComponents<iTween>()) DestroyImmediate(tw);
    }
}
