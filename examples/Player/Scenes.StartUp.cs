using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // The ad test screen, with the debug helpers.
    private static IEnumerable<GameObject> StartUp()
    {
        yield return Place<StartUp>("StartUp");
        yield return Place<DAOSingleton>("DAOSingleton");
        yield return Place<DebugScript>("DebugScript", d => d.effect_ = Resources.Load<GameObject>("Prefabs/Debug/DebugEffect"));
    }
}
