using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine is one static world and the player's data one file: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The test world: the player's data in a temporary folder, the master-data server on loopback
/// serving a copy of master/ (reached through http_proxy, as the README's start does), and the
/// Player's scenes.
/// </summary>
public static class World
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public static readonly string MasterRoot = Path.Combine(DataPath, "master");
    public static string MasterJson => Path.Combine(MasterRoot, "json", "game-master.json");
    // As on a phone, four folders below the storage where captures go (DCIM).
    public static readonly string SavePath = Path.Combine(DataPath, "sdcard", "Android", "data", "game", "files");
    private static readonly string originalMaster;

    static World()
    {
        Directory.CreateDirectory(Path.Combine(MasterRoot, "json"));
        string repo = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(repo, "master"))) repo = Path.GetDirectoryName(repo);
        originalMaster = File.ReadAllText(Path.Combine(repo, "master", "json", "game-master.json"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SavePath);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Thread server = new Thread(() => Assembly.Load("MasterServer").EntryPoint.Invoke(null, new object[] { new[] { port.ToString(), MasterRoot } }));
        server.IsBackground = true;
        server.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        Scenes.Install();
    }

    /// <summary>
    /// A first start: no player data, the master data as shipped (or as edited; an edit giving
    /// null removes it), the Player's first scene.
    /// </summary>
    public static void Start(string scene = Scenes.First, Func<string, string> master = null)
    {
        Host.Reset();
        ServeMaster(master ?? (json => json));
        string device = Path.Combine(DataPath, "sdcard");
        if (Directory.Exists(device)) Directory.Delete(device, true);
        Directory.CreateDirectory(SavePath);
        Host.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>
    /// Starts again over the same player data, as a player reopening the app; an edit of the
    /// master data applies to the shipped one.
    /// </summary>
    public static void Restart(string scene = Scenes.First, Func<string, string> master = null)
    {
        Host.Reset();
        if (master != null) ServeMaster(master);
        Host.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most that much game time.
    /// </summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += Host.FixedStep)
        {
            if (condition()) return true;
            Host.Frame();
        }
        return condition();
    }

    /// <summary>
    /// From the first start to the stage select, as the example command file walks.
    /// </summary>
    public static void StartAtStageSelect(Func<string, string> master = null)
    {
        Start(master: master);
        Assert.True(RunUntil(() => Host.SceneName == "StageSelectScene" && !TransitionManager.Instance.isFading), "no stage select");
    }

    /// <summary>
    /// The Player's typed commands.
    /// </summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    private static void ServeMaster(Func<string, string> edit)
    {
        string json = edit(originalMaster);
        if (json == null) File.Delete(MasterJson);
        else File.WriteAllText(MasterJson, json);
    }

    /// <summary>
    /// Edits the master data being served, for the next request.
    /// </summary>
    public static void EditMaster(Func<string, string> edit)
    {
        File.WriteAllText(MasterJson, edit(File.ReadAllText(MasterJson)));
    }
}
