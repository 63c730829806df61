using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    private static IEnumerable<GameObject> LabScene()
    {
        yield return Place<LabController>("LabController");
    }

    private static IEnumerable<GameObject> WatchScene()
    {
        yield return Place<WatchMoyashi>("WatchMoyashi");
    }
}
