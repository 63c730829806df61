using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The Player's typed commands: wait, click, slide, type, swipe, pause, resume, show.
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
            case "pause":
                Host.Pause(true);
                Host.Frame();
                break;
            case "resume":
                Host.Pause(false);
                Host.Frame();
                break;
            case "show":
                Console.WriteLine(Host.Show());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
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
        for (int i = 0; i <= SWIPE_FRAMES; i++)
        {
            Touch touch = new Touch();
            touch.fingerId = 0;
            touch.position = Camera.main.WorldToScreenPoint(Vector3.Lerp(from, to, (float)i / SWIPE_FRAMES));
            touch.phase = i == 0 ? TouchPhase.Began : i == SWIPE_FRAMES ? TouchPhase.Ended : TouchPhase.Moved;
            Host.Touch(touch);
            Host.Frame();
        }
        return true;
    }
}
