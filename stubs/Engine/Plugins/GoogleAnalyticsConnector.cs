// Stands in for GoogleAnalyticsConnector, the analytics plug-in: each event is logged and kept in
// Events (e.g. "ChangeScene StageSelectScene", "ClearStage 3", "MissStage 3") so tests can see
// what reached it.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleAnalyticsConnector
{
    public static readonly List<string> Events = new List<string>();

    public static void SendEventOnChangeScene(string sceneName)
    {
        Send("ChangeScene " + sceneName);
    }

    public static void SendEventOnClearStage(int stageId)
    {
        Send("ClearStage " + stageId);
    }

    public static void SendEventOnMissStage(int stageId)
    {
        Send("MissStage " + stageId);
    }

    static void Send(string ev)
    {
        Events.Add(ev);
        Debug.Log("Analytics: " + ev);
    }
}
