// Part of the plug-in stand-ins (not a plug-in itself): runs the native side's delayed call-backs
// (an ad that finishes loading, a capture that finishes saving) a moment later in game time, from
// a hidden helper object kept across scene loads, as a native plug-in answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginScheduler : MonoBehaviour
{
    const string ObjectName = "PluginStandIns";

    static PluginScheduler instance;

    class Job
    {
        public float remaining;
        public Action action;
        public string label;
    }

    readonly List<Job> jobs = new List<Job>();

    /// <summary>Runs the action after the given seconds of game time (at the earliest on a later Update).</summary>
    public static void After(float seconds, string label, Action action)
    {
        if (instance == null)
        {
            GameObject go = new GameObject(ObjectName);
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PluginScheduler>();
        }
        instance.jobs.Add(new Job { remaining = seconds, action = action, label = label });
    }

    /// <summary>True while a job with this label waits.</summary>
    public static bool Pending(string label)
    {
        if (instance == null) return false;
        foreach (Job j in instance.jobs)
        {
            if (j.label == label) return true;
        }
        return false;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (Job j in jobs.ToArray())
        {
            j.remaining -= dt;
            if (j.remaining <= 0f && jobs.Remove(j))
            {
                j.action();
            }
        }
    }
}
