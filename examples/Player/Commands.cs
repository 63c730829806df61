using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The Player's typed commands: wait, click, rightclick, slide, type, swipe, drag, pinch, pause,
/// resume, show.
/// </summary>
public static class Commands
{
    private const int SWIPE_FRAMES = 6;

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                Report(Host.Click(arg), "no button " + arg);
                break;
            case "rightclick":
                Host.Mouse(Center, 1, true);
                Host.Frame();
                Host.Mouse(Center, 1, false);
                Host.Frame();
                break;
            case "slide":
                int s = arg.LastIndexOf(' ');
                Report(Host.Slide(arg.Substring(0, s), float.Parse(arg.Substring(s + 1), CultureInfo.InvariantCulture)), "no slider " + arg);
                break;
            case "type":
                string[] nameText = arg.Split(' ', 2);
                Report(Host.Type(nameText[0], nameText.Length > 1 ? nameText[1] : ""), "no input field " + nameText[0]);
                break;
            case "swipe":
                string[] nDir = arg.Split(' ');
                Report(Swipe(int.Parse(nDir[0]), nDir[1] == "pull"), "no sprout " + nDir[0]);
                break;
            case "drag":
                float[] p = Numbers(arg);
                Touches(t => Vector2.Lerp(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]), t));
                break;
            case "pinch":
                float[] d = Numbers(arg);
                Func<float, Vector3> half = t => new Vector3(Mathf.Lerp(d[0], d[1], t) / 2, 0, 0);
                Touches(t => Center - half(t), t => Center + half(t));
                break;
            case "pause":
                Host.Pause(true);
                Host.Frame();
                break;
            case "resume":
                Host.Pause(false);
                Host.Frame();
                break;
            case "show":
                Console.WriteLine(arg == "" ? Host.Show() : Show(arg));
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static Vector3 Center => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

    private static float[] Numbers(string arg) => arg.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();

    /// <summary>
    /// An object's local position, rotation and scale, and its Animator's bool parameters.
    /// </summary>
    private static string Show(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return "no object " + name;
        Transform t = go.transform;
        string line = name + " position " + t.localPosition + " rotation " + t.localEulerAngles + " scale " + t.localScale;
        Animator animator = go.GetComponent<Animator>();
        if (animator == null) return line;
        return line + string.Concat(animator.parameters.Where(a => a.type == AnimatorControllerParameterType.Bool).Select(a => " " + a.name + "=" + animator.GetBool(a.name)));
    }

    /// <summary>
    /// Fingers moved along their paths (from 0 to 1) as touches over a few frames: began, moved,
    /// ended, each with its move since the frame before.
    /// </summary>
    public static void Touches(params Func<float, Vector2>[] fingers)
    {
        for (int i = 0; i <= SWIPE_FRAMES; i++)
        {
            Touch[] touches = new Touch[fingers.Length];
            for (int f = 0; f < fingers.Length; f++)
            {
                Vector2 at = fingers[f]((float)i / SWIPE_FRAMES);
                Vector2 delta = i == 0 ? Vector2.zero : at - fingers[f]((float)(i - 1) / SWIPE_FRAMES);
                touches[f] = new Touch(at, i == 0 ? TouchPhase.Began : i == SWIPE_FRAMES ? TouchPhase.Ended : TouchPhase.Moved, f, delta);
            }
            Host.Touch(touches);
            Host.Frame();
        }
    }

    private static void Report(bool done, string failure)
    {
        if (!done) Console.WriteLine(failure);
        Host.Frame();
    }

    /// <summary>
    /// The n-th sprout on the field (from 1) that is not already leaving it, or null.
    /// </summary>
    public static Moyashi Sprout(int n)
    {
        return Host.Objects.Where(o => o.activeInHierarchy && o.tag == "moyashi")
            .Select(o => o.GetComponent<Moyashi>())
            .Where(m => m != null && m.GetStatus() != Moyashi.State.Move)
            .Skip(n - 1).FirstOrDefault();
    }

    /// <summary>
    /// A finger on the n-th sprout on the field (from 1), moved from its base towards its head
    /// (pull) or from its head towards its base (push), as touches over a few frames.
    /// </summary>
    public static bool Swipe(int n, bool pull)
    {
        Moyashi moyashi = Sprout(n);
        if (moyashi == null) return false;
        Vector3 foot = moyashi.transform.position;
        Vector3 head = moyashi.GetMoyashiHead();
        Vector3 from = pull ? Vector3.Lerp(foot, head, 0.2f) : Vector3.Lerp(foot, head, 0.8f);
        Vector3 to = pull ? Vector3.Lerp(foot, head, 0.8f) : Vector3.Lerp(foot, head, 0.2f);
        Touches(t => Camera.main.WorldToScreenPoint(Vector3.Lerp(from, to, t)));
        return true;
    }
}
