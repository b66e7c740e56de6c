// Stand-in for iTween, outside tweening code: a small working replacement with only the calls and
// keys that src/ uses. Each call adds a tween to the object that moves its position ("y"), its
// scale ("z") or its rotation ("rotation") to the given values over "time" seconds with the given
// easing, frame by frame, in local space when "islocal" is set.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutCirc }

    enum Kind { Move, Scale, Rotate }

    Kind kind;
    bool local;
    float time, elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Rotate);

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.time = System.Convert.ToSingle(args["time"]);
        tween.from = tween.Value;
        tween.to = args.ContainsKey("rotation") ? (Vector3)args["rotation"] : tween.from;
        foreach (string axis in new[] { "x", "y", "z" })
            if (args.ContainsKey(axis)) tween.to["xyz".IndexOf(axis)] = System.Convert.ToSingle(args[axis]);
    }

    Vector3 Value
    {
        get
        {
            if (kind == Kind.Scale) return transform.localScale;
            if (kind == Kind.Move) return local ? transform.localPosition : transform.position;
            return local ? transform.localEulerAngles : transform.eulerAngles;
        }
        set
        {
            if (kind == Kind.Scale) transform.localScale = value;
            else if (kind == Kind.Move && local) transform.localPosition = value;
            else if (kind == Kind.Move) transform.position = value;
            else if (local) transform.localEulerAngles = value;
            else transform.eulerAngles = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Min(1f, time > 0 ? elapsed / time : 1f);
        // easeOutCirc: fast at first, settling into the end value.
        Value = Vector3.Lerp(from, to, (float)System.Math.Sqrt(1 - (t - 1) * (t - 1)));
        if (t >= 1f) Destroy(this);
    }
}
