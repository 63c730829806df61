using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes Unity would load, placed as Unity does: each root object inactive, given its
/// components and inspector values, then activated in order (Awake runs then).
/// </summary>
public static partial class Scenes
{
    public const string First = "Title";

    private static readonly Dictionary<string, Func<IEnumerable<GameObject>>> scenes = new Dictionary<string, Func<IEnumerable<GameObject>>>
    {
        { "Title", Title },
        { "StageSelectScene", StageSelectScene },
        { "GamePlayScene", GamePlayScene },
        { "LabScene", LabScene },
        { "WatchScene", WatchScene },
        { "StartUp", StartUp },
    };

    public static void Install()
    {
        Host.SceneBuilder = Build;
    }

    public static void Build(string name)
    {
        if (!scenes.ContainsKey(name))
        {
            Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build.");
            return;
        }
        foreach (GameObject root in scenes[name]())
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// A root object, inactive until the scene is activated, with one component set up.
    /// </summary>
    private static GameObject Place<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (setup != null) setup(component);
        return go;
    }

    /// <summary>
    /// The scene manager with the active panel it makes in Awake.
    /// </summary>
    private static GameObject SceneManagerObject()
    {
        return Place<SceneManager>("SceneManager", m => m.ActivePanel_ = Resources.Load<GameObject>("Prefabs/UI/ActivePanel"));
    }

    /// <summary>
    /// A root object made from a view (a prefab placed in the scene).
    /// </summary>
    private static GameObject View(string path)
    {
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
    }

    private static IEnumerable<GameObject> Title()
    {
        yield return Place<DataManager>("DataManager");
        yield return SceneManagerObject();
        yield return Place<SoundManager>("SoundManager", m =>
        {
            m.BGM = new[] { Resources.Load<AudioClip>("Sounds/MainBGM") };
            m.SE = Enum.GetValues<SoundType>().Distinct().Select(t => Resources.Load<AudioClip>("Sounds/" + t)).ToArray();
            m.Voice = new AudioClip[0];
        });
        yield return Place<TransitionManager>("TransitionManager");
        yield return Place<VideoAdManager>("VideoAdManager");
        yield return Place<Jallavik.Share.SNSConnector>("SNSConnector");
        yield return Place<Title>("Title");
    }
}
