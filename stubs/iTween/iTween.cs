// Stand-in for the iTween animation library, not the real one.
using System.Collections;
using UnityEngine;

// Each call adds one iTween component to the target. After "delay" it moves the target linearly over
// "time" seconds of game time (ease types are accepted but every tween runs linearly), then sends
// "oncomplete" (with "oncompleteparams") to "oncompletetarget" or the target, and removes itself.
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeOutCirc,
        linear,
        spring,
        easeInBack,
    }

    enum Kind
    {
        MoveTo,
        MoveBy,
        MoveFrom,
        ScaleTo,
        ScaleFrom,
        FadeTo,
        ShakePosition,
        ShakeRotation,
        Value,
    }

    Kind kind;
    Hashtable args;
    float delayLeft;
    float time;
    float elapsed;
    bool running;
    Vector3 fromV;
    Vector3 toV;
    Vector3 moved;
    object fromValue;
    object toValue;
    Renderer[] renderers;
    float[] fromAlpha;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // With an odd count the last item is dropped without a word, while the iTween library logs
        // an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveFrom); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleFrom); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.FadeTo); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        iTween[] tweens = target.GetComponents<iTween>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            tweens[i].enabled = false;
            Destroy(tweens[i]);
        }
    }

    // Keys are read in lower case, and whole and double numbers as floats.
    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry e in args)
        {
            object v = e.Value;
            if (v is int) v = (float)(int)v;
            else if (v is double) v = (float)(double)v;
            clean[e.Key.ToString().ToLowerInvariant()] = v;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = clean;
        // Only time and delay are read here; keys the iTween library honours, such as speed,
        // easetype, looptype, islocal, ignoretimescale and onstart, have no effect.
        tween.time = clean.Contains("time") ? (float)clean["time"] : 1f;
        tween.delayLeft = clean.Contains("delay") ? (float)clean["delay"] : 0f;
    }

    void Update()
    {
        if (args == null) return;
        float delta = Time.deltaTime;
        if (!running)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= delta;
                if (delayLeft > 0f) return;
                delta = -delayLeft;
            }
            Begin();
            running = true;
        }
        elapsed += delta;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(t);
        if (t >= 1f) Complete();
    }

    Vector3 ReadVector(string key, Vector3 current)
    {
        if (args.Contains(key))
        {
            object v = args[key];
            if (v is Transform) return ((Transform)v).position;
            return (Vector3)v;
        }
        Vector3 r = current;
        if (args.Contains("x")) r.x = (float)args["x"];
        if (args.Contains("y")) r.y = (float)args["y"];
        if (args.Contains("z")) r.z = (float)args["z"];
        return r;
    }

    // The start values are taken when the tween starts (after its delay); a new tween of the same
    // kind on the object replaces one still running.
    void Begin()
    {
        iTween[] others = GetComponents<iTween>();
        for (int i = 0; i < others.Length; ++i)
        {
            if (others[i] != this && others[i].running && others[i].kind == kind && kind != Kind.Value)
            {
                others[i].enabled = false;
                Destroy(others[i]);
            }
        }

        switch (kind)
        {
            case Kind.MoveTo:
                fromV = transform.position;
                toV = ReadVector("position", fromV);
                break;
            case Kind.MoveFrom:
                toV = transform.position;
                fromV = ReadVector("position", toV);
                transform.position = fromV;
                break;
            case Kind.MoveBy:
                fromV = Vector3.zero;
                toV = ReadVector("amount", Vector3.zero);
                break;
            case Kind.ScaleTo:
                fromV = transform.localScale;
                toV = ReadVector("scale", fromV);
                break;
            case Kind.ScaleFrom:
                toV = transform.localScale;
                fromV = ReadVector("scale", toV);
                transform.localScale = fromV;
                break;
            case Kind.ShakePosition:
                fromV = transform.localPosition;
                toV = ReadVector("amount", Vector3.zero);
                break;
            case Kind.ShakeRotation:
                fromV = transform.localEulerAngles;
                toV = ReadVector("amount", Vector3.zero);
                break;
            case Kind.FadeTo:
                renderers = GetComponentsInChildren<Renderer>();
                fromAlpha = new float[renderers.Length];
                for (int i = 0; i < renderers.Length; ++i)
                {
                    fromAlpha[i] = renderers[i].material.color.a;
                }
                break;
            case Kind.Value:
                fromValue = args["from"];
                toValue = args["to"];
                break;
        }
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveFrom:
                transform.position = Vector3.Lerp(fromV, toV, t);
                break;
            case Kind.MoveBy:
                Vector3 step = toV * t - moved;
                moved += step;
                transform.Translate(step);
                break;
            case Kind.ScaleTo:
            case Kind.ScaleFrom:
                transform.localScale = Vector3.Lerp(fromV, toV, t);
                break;
            case Kind.ShakePosition:
            case Kind.ShakeRotation:
                Vector3 shake = Vector3.zero;
                if (t < 1f)
                {
                    float left = 1f - t;
                    shake = new Vector3(Random.Range(-toV.x, toV.x) * left, Random.Range(-toV.y, toV.y) * left, Random.Range(-toV.z, toV.z) * left);
                }
                if (kind == Kind.ShakePosition) transform.localPosition = fromV + shake;
                else transform.localEulerAngles = fromV + shake;
                break;
            case Kind.FadeTo:
                float alpha = args.Contains("alpha") ? (float)args["alpha"] : 0f;
                for (int i = 0; i < renderers.Length; ++i)
                {
                    if (renderers[i] == null) continue;
                    Color c = renderers[i].material.color;
                    c.a = Mathf.Lerp(fromAlpha[i], alpha, t);
                    renderers[i].material.color = c;
                }
                break;
            case Kind.Value:
                // Only Value tweens send onupdate here, while the iTween library sends it each
                // frame for every kind of tween.
                Send("onupdate", "onupdatetarget", Interpolate(t));
                break;
        }
    }

    object Interpolate(float t)
    {
        if (fromValue is float && toValue is float) return Mathf.Lerp((float)fromValue, (float)toValue, t);
        if (fromValue is Vector3 && toValue is Vector3) return Vector3.Lerp((Vector3)fromValue, (Vector3)toValue, t);
        if (fromValue is Vector2 && toValue is Vector2) return Vector2.Lerp((Vector2)fromValue, (Vector2)toValue, t);
        if (fromValue is Color && toValue is Color) return Color.Lerp((Color)fromValue, (Color)toValue, t);
        // Any other pair, such as Rect, yields from until the last frame and then to, while the
        // iTween library also interpolates Rect values.
        return t < 1f ? fromValue : toValue;
    }

    void Send(string methodKey, string targetKey, object value)
    {
        string method = args[methodKey] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject receiver = args[targetKey] as GameObject;
        if (receiver == null) receiver = gameObject;
        if (value == null) receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    void Complete()
    {
        enabled = false;
        Destroy(this);
        Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
    }
}
