using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    private static IEnumerable<GameObject> LabScene()
    {
        yield return Place<LabController>("LabController");
    }

    /// <summary>
    /// The watch scene: its canvas first (WatchMoyashi finds it by the name "WatchCanvas"), the
    /// model spawner, and the object the capture plug-in calls back by name.
    /// </summary>
    private static IEnumerable<GameObject> WatchScene()
    {
        GameObject canvas = View("Prefabs/WatchScene/WatchCanvas");
        canvas.name = "WatchCanvas";
        yield return canvas;
        yield return Place<WatchMoyashi>("WatchMoyashi");
        yield return Place<Jallavik.Share.SNSConnector>("SNSConnector");
    }
}
