// Stands in for iTween, the tweening plug-in: the calls the game's scripts make (Hash, ValueTo,
// ScaleTo, MoveTo, MoveBy, ColorTo, Stop) done by a small component added to the tweened object.
// It advances with Time.deltaTime in Update, sends "onupdate" / "oncomplete" by message, and
// removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Odd counts only log here and keep the pairs that fit; iTween's own Hash logs an error and
/// returns null instead.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// These names are a subset of iTween's, which also has sine, quint, spring, bounce, elastic
    /// and punch curves. Such a name, given as a string, falls back to easeOutExpo here with a log
    /// line.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        easeInBack, easeOutBack, easeInOutBack,
    }

    // The ease used when a call names none.
    const EaseType DefaultEase = EaseType.easeOutExpo;

    enum Kind { Value, Scale, Move, MoveBy, Color }

    // Every tween made and not yet finished, so Stop can find those of an object.
    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    Hashtable args;
    float duration;
    float delay;
    EaseType ease;
    float elapsed;
    bool started;

    // Value tweens: either floats or Vector3s.
    bool vectorValue;
    float fromF, toF;
    Vector3 fromV, toV;

    // Scale and Move: the end value per axis (null keeps the axis as it is).
    float?[] axes;
    Vector3? wholeTarget;
    bool isLocal;
    Vector3 moveByAmount;
    float lastEased;

    Color targetColor;
    Color fromColor;

    /// <summary>Pairs up name, value, name, value... into a Hashtable.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
        {
            Debug.Log("iTween.Hash: an odd number of arguments; the last one is ignored");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Tweens a float or Vector3 from "from" to "to", sending each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Value);
        if (t == null) return;
        object from = t.TweenArg("from");
        object to = t.TweenArg("to");
        // Only floats and Vector3s are tweened here; iTween's Vector2, Color and Rect values are
        // not, and such a value reads as the float 0 after a log line.
        if (from is Vector3 || to is Vector3)
        {
            t.vectorValue = true;
            t.fromV = from is Vector3 fv ? fv : Vector3.zero;
            t.toV = to is Vector3 tv ? tv : Vector3.zero;
        }
        else
        {
            t.fromF = ToFloat(from, 0f);
            t.toF = ToFloat(to, 0f);
        }
    }

    /// <summary>Scales to x, y, z (or "scale"); axes not given keep their value.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Scale);
        if (t == null) return;
        t.TweenReadAxes("scale");
    }

    /// <summary>Moves to x, y, z (or "position"), in local space when "islocal" is true.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Move);
        if (t == null) return;
        t.TweenReadAxes("position");
        object local = t.TweenArg("islocal");
        t.isLocal = local is bool b && b;
    }

    /// <summary>Moves by x, y, z (or "amount") from wherever the object is.</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.MoveBy);
        if (t == null) return;
        object amount = t.TweenArg("amount");
        Vector3 v = amount is Vector3 a ? a : Vector3.zero;
        v.x = ToFloat(t.TweenArg("x"), v.x);
        v.y = ToFloat(t.TweenArg("y"), v.y);
        v.z = ToFloat(t.TweenArg("z"), v.z);
        t.moveByAmount = v;
    }

    /// <summary>Fades the object's colour (sprite, UI graphic or material) to the given one.</summary>
    public static void ColorTo(GameObject target, Color color, float time)
    {
        // Only this object's own colour changes here; iTween's ColorTo also colours the children
        // by default, through its "includechildren" argument.
        iTween t = Launch(target, Hash("time", time), Kind.Color);
        if (t == null) return;
        t.targetColor = color;
    }

    /// <summary>Stops every tween running on the object, without their "oncomplete".</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in running.ToArray())
        {
            if (t == null)
            {
                running.Remove(t);
                continue;
            }
            if (t.gameObject == target)
            {
                t.TweenFinish();
            }
        }
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            Debug.Log("iTween: no target object");
            return null;
        }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = new Hashtable();
        if (args != null)
        {
            foreach (DictionaryEntry e in args)
            {
                t.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
            }
        }
        // Only "time" sets the length here. iTween's "speed", "looptype" and "ignoretimescale" are
        // not read, so each tween runs once, in scaled time, and then ends.
        t.duration = Math.Max(0f, ToFloat(t.TweenArg("time"), 1f));
        t.delay = Math.Max(0f, ToFloat(t.TweenArg("delay"), 0f));
        t.ease = ToEase(t.TweenArg("easetype"));
        running.RemoveAll(r => r == null);
        running.Add(t);
        return t;
    }

    object TweenArg(string key)
    {
        return args.ContainsKey(key) ? args[key] : null;
    }

    void TweenReadAxes(string wholeKey)
    {
        object whole = TweenArg(wholeKey);
        if (whole is Vector3 w) wholeTarget = w;
        axes = new float?[3];
        string[] names = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
        {
            object v = TweenArg(names[i]);
            if (v != null) axes[i] = ToFloat(v, 0f);
        }
    }

    void Update()
    {
        if (!started)
        {
            if (delay > 0f)
            {
                delay -= Time.deltaTime;
                if (delay > 0f) return;
            }
            // No "onstart" message is sent when the tween begins, unlike iTween.
            TweenBegin();
        }

        elapsed += Time.deltaTime;
        float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        TweenApply(Evaluate(ease, p));

        if (p >= 1f)
        {
            string complete = TweenArg("oncomplete") as string;
            GameObject completeTarget = TweenArg("oncompletetarget") as GameObject ?? gameObject;
            bool hasParams = args.ContainsKey("oncompleteparams");
            object completeParams = TweenArg("oncompleteparams");
            TweenFinish();
            if (!string.IsNullOrEmpty(complete) && completeTarget != null)
            {
                if (hasParams) completeTarget.SendMessage(complete, completeParams);
                else completeTarget.SendMessage(complete);
            }
        }
    }

    // Runs once the delay is over: reads the starting values and stops older tweens of the same
    // property on this object (the newer one takes the property over).
    void TweenBegin()
    {
        started = true;
        if (kind != Kind.Value)
        {
            foreach (iTween other in running.ToArray())
            {
                if (other != null && other != this && other.started && other.kind == kind && other.gameObject == gameObject)
                {
                    other.TweenFinish();
                }
            }
        }

        switch (kind)
        {
            case Kind.Scale:
                fromV = transform.localScale;
                toV = TweenTarget(fromV);
                break;
            case Kind.Move:
                fromV = isLocal ? transform.localPosition : transform.position;
                toV = TweenTarget(fromV);
                break;
            case Kind.Color:
                fromColor = TweenReadColor();
                break;
        }
    }

    Vector3 TweenTarget(Vector3 current)
    {
        Vector3 end = wholeTarget ?? current;
        if (axes[0].HasValue) end.x = axes[0].Value;
        if (axes[1].HasValue) end.y = axes[1].Value;
        if (axes[2].HasValue) end.z = axes[2].Value;
        return end;
    }

    void TweenApply(float e)
    {
        switch (kind)
        {
            case Kind.Value:
                string update = TweenArg("onupdate") as string;
                if (string.IsNullOrEmpty(update)) return;
                GameObject updateTarget = TweenArg("onupdatetarget") as GameObject ?? gameObject;
                if (updateTarget == null) return;
                if (vectorValue) updateTarget.SendMessage(update, Lerp(fromV, toV, e));
                else updateTarget.SendMessage(update, fromF + (toF - fromF) * e);
                break;
            case Kind.Scale:
                transform.localScale = Lerp(fromV, toV, e);
                break;
            case Kind.Move:
                if (isLocal) transform.localPosition = Lerp(fromV, toV, e);
                else transform.position = Lerp(fromV, toV, e);
                break;
            case Kind.MoveBy:
                float step = e - lastEased;
                lastEased = e;
                transform.position = transform.position + moveByAmount * step;
                break;
            case Kind.Color:
                TweenWriteColor(new Color(
                    fromColor.r + (targetColor.r - fromColor.r) * e,
                    fromColor.g + (targetColor.g - fromColor.g) * e,
                    fromColor.b + (targetColor.b - fromColor.b) * e,
                    fromColor.a + (targetColor.a - fromColor.a) * e));
                break;
        }
    }

    Color TweenReadColor()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null) return sprite.color;
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) return graphic.color;
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null) return renderer.material.color;
        return targetColor;
    }

    void TweenWriteColor(Color c)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null) { sprite.color = c; return; }
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) { graphic.color = c; return; }
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null) renderer.material.color = c;
    }

    void TweenFinish()
    {
        running.Remove(this);
        started = true;
        enabled = false;
        Destroy(this);
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float e)
    {
        return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
    }

    static float ToFloat(object value, float fallback)
    {
        if (value == null) return fallback;
        try
        {
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            Debug.Log("iTween: not a number: " + value);
            return fallback;
        }
    }

    static EaseType ToEase(object value)
    {
        if (value is EaseType e) return e;
        if (value is string s)
        {
            EaseType parsed;
            if (Enum.TryParse(s, true, out parsed)) return parsed;
            Debug.Log("iTween: unknown easetype " + s);
        }
        return DefaultEase;
    }

    // Maps the time fraction p (0..1) through the named curve; 0 gives 0 and 1 gives 1.
    static float Evaluate(EaseType ease, float p)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.linear: return p;
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return 1f - (1f - p) * (1f - p);
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - Pow(-2f * p + 2f, 2) / 2f;
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeOutCubic: return 1f - Pow(1f - p, 3);
            case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - Pow(-2f * p + 2f, 3) / 2f;
            case EaseType.easeInQuart: return p * p * p * p;
            case EaseType.easeOutQuart: return 1f - Pow(1f - p, 4);
            case EaseType.easeInOutQuart: return p < 0.5f ? 8f * Pow(p, 4) : 1f - Pow(-2f * p + 2f, 4) / 2f;
            case EaseType.easeInExpo: return p <= 0f ? 0f : (float)Math.Pow(2, 10 * p - 10);
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
            case EaseType.easeInOutExpo:
                if (p <= 0f) return 0f;
                if (p >= 1f) return 1f;
                return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2f : (2f - (float)Math.Pow(2, -20 * p + 10)) / 2f;
            case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1f - p * p);
            case EaseType.easeOutCirc: return (float)Math.Sqrt(1f - (p - 1f) * (p - 1f));
            case EaseType.easeInOutCirc:
                return p < 0.5f
                    ? (1f - (float)Math.Sqrt(1f - 4f * p * p)) / 2f
                    : ((float)Math.Sqrt(1f - Pow(-2f * p + 2f, 2)) + 1f) / 2f;
            case EaseType.easeInBack: return (back + 1f) * p * p * p - back * p * p;
            case EaseType.easeOutBack: return 1f + (back + 1f) * Pow(p - 1f, 3) + back * Pow(p - 1f, 2);
            case EaseType.easeInOutBack:
                {
                    float c = back * 1.525f;
                    return p < 0.5f
                        ? (Pow(2f * p, 2) * ((c + 1f) * 2f * p - c)) / 2f
                        : (Pow(2f * p - 2f, 2) * ((c + 1f) * (p * 2f - 2f) + c) + 2f) / 2f;
                }
            default: return p;
        }
    }

    static float Pow(float x, int n)
    {
        float r = 1f;
        for (int i = 0; i < n; i++) r *= x;
        return r;
    }
}
