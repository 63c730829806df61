using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // The ad test screen.
    private static IEnumerable<GameObject> StartUp()
    {
        yield return Place<StartUp>("StartUp");
    }
}
