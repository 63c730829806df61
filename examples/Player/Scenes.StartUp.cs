using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // The ad test screen, with the debug helpers, and the scene-change buttons with the managers
    // they go through.
    private static IEnumerable<GameObject> StartUp()
    {
        yield return Place<StartUp>("StartUp");
        yield return Place<DAOSingleton>("DAOSingleton");
        yield return Place<DebugScript>("DebugScript", d => d.effect_ = Resources.Load<GameObject>("Prefabs/Debug/DebugEffect"));
        yield return SceneManagerObject();
        yield return Place<TransitionManager>("TransitionManager");
        yield return Place<SelectScene>("SelectScene", s =>
        {
            Button(s.gameObject, "SelectStage1", s.SelectStage1);
            Button(s.gameObject, "SelectLibrary", s.SelectLibrary);
        });
    }

    /// <summary>
    /// A child button whose click calls the handler.
    /// </summary>
    private static void Button(GameObject parent, string name, UnityAction call)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<Button>().onClick.AddListener(call);
    }
}
