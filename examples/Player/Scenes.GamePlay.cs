using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    private static IEnumerable<GameObject> GamePlayScene()
    {
        yield return Place<GameSystemManager>("GameSystemManager");
        yield return Place<MoyashiSpawner>("MoyashiSpawner");
    }
}
