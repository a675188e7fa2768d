// Stand-in for the iTween tweening plug-in (not its code): ScaleTo, ScaleFrom and ValueTo with the
// Hashtable keys x, y, time, easetype, from, to and onupdate, run over game time by a component
// on the target that removes itself at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInBack, easeOutBack }

    private enum Mode { ScaleTo, ScaleFrom, Value }

    private Hashtable args;
    private Mode mode;
    private EaseType ease;
    private Vector3 start, end;
    private float elapsed;

    public static void ScaleTo(GameObject target, Hashtable args) => Add(target, args, Mode.ScaleTo);
    public static void ScaleFrom(GameObject target, Hashtable args) => Add(target, args, Mode.ScaleFrom);
    public static void ValueTo(GameObject target, Hashtable args) => Add(target, args, Mode.Value);

    private static void Add(GameObject target, Hashtable args, Mode mode)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.mode = mode;
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
    }

    // The scale is taken when the tween starts, so changes made before its first frame count.
    void Start()
    {
        Vector3 now = transform.localScale;
        Vector3 given = new Vector3(Get("x", now.x), Get("y", now.y), now.z);
        start = mode == Mode.ScaleFrom ? given : now;
        end = mode == Mode.ScaleFrom ? now : given;
    }

    void Update()
    {
        elapsed += Host.deltaTime;
        float duration = Get("time", 0);
        float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
        float e = t >= 1 ? 1 : Ease(t);
        if (mode == Mode.Value)
        {
            float value = Get("from", 0) + (Get("to", 0) - Get("from", 0)) * e;
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Host.Call(behaviour, (string)args["onupdate"], value);
            }
        }
        else
        {
            transform.localScale = new Vector3(start.x + (end.x - start.x) * e, start.y + (end.y - start.y) * e, start.z);
        }
        if (t >= 1) Destroy(this);
    }

    private float Get(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    private float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInBack:
                return t * t * ((s + 1) * t - s);
            case EaseType.easeOutBack:
                t -= 1;
                return t * t * ((s + 1) * t + s) + 1;
            default:
                return t;
        }
    }
}
