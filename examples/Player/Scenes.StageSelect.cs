using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The stage select: the controller (it builds StageSelectUI(Clone)), then the notice sprout
    /// that places itself beside that UI, and the share connector that capture call-backs reach.
    /// </summary>
    private static IEnumerable<GameObject> StageSelectScene()
    {
        yield return Place<StageSelectControlelr>("StageSelectControlelr");
        yield return Place<oshiraseMoyashiPositionController>("oshirase_moyashi");
        yield return Place<Jallavik.Share.SNSConnector>("SNSConnector");
    }
}
