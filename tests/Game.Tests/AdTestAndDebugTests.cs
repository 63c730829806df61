/*
 * xUnit tests that start the game through World, advance and click through Host, and check the
 * scene reached, the objects present, the debug table rows and the analytics events recorded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ad test screen (StartUp), the debug helpers and the analytics events.
/// </summary>
public class AdTestAndDebugTests
{
    [Fact]
    public void TheAdTestButtonLeadsOnOnlyOnceAnAdHasLoaded()
    {
        World.Start("StartUp");
        // Just after the start the click must fail; it must succeed only after the StartUp object
        // appears, which is waited for up to 3 seconds.
        Assert.False(Host.Click("動画広告"));

        Assert.True(World.RunUntil(() => GameObject.Find("StartUp") != null, 3f));
        Host.Frame();
        Assert.True(Host.Click("動画広告"));
        Host.Frame();
        Host.Frame();

        Assert.Equal("TriggerDownLoadScene", Host.SceneName);
    }

    [Fact]
    public void TheDebugHelpersFillTheirTablesAndSpawnTheEffect()
    {
        World.Start("StartUp");

        // Assert.Single fails on zero or several rows, so each debug table must hold exactly one
        // row.
        DataTable test = DAOSingleton.Instance.Params.ExecuteQuery("select * from test;");
        Assert.Equal("hogename", (string)Assert.Single(test.Rows)["name"]);
        DataTable table = DAOSingleton.Instance.Params.ExecuteQuery("select * from params;");
        Assert.Equal(6, (int)Assert.Single(table.Rows)["id"]);

        World.Do("rightclick");
        Assert.Single(Host.Objects, o => o.name == "DebugEffect(Clone)");
    }

    [Theory]
    [InlineData("SelectStage1", "TiledMap")]
    [InlineData("SelectLibrary", "Library")]
    public void TheSceneButtonsFadeToTheirScenes(string button, string scene)
    {
        World.Start("StartUp");
        World.Do("click " + button);
        Assert.True(TransitionManager.Instance.isFading);
        Assert.True(World.RunUntil(() => Host.SceneName == scene));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void TheTestStartButtonShowsOnlyInDebugMode2(int debugMode2, bool shown)
    {
        // Replace needs the exact text "debug_mode_2": 0 in the master JSON; if that text is
        // absent, the JSON stays as it was and the given value is never applied.
        World.StartAtStageSelect(json => json.Replace("\"debug_mode_2\": 0", "\"debug_mode_2\": " + debugMode2));
        World.Do("click Stage1");
        Assert.True(World.RunUntil(() => GameObject.Find("StartButton") != null));

        Assert.Equal(shown, GameObject.Find("TestStartButton") != null);
    }

    [Fact]
    public void SceneChangesReachTheAnalytics()
    {
        // Events is static and outlives each test, so it is cleared first; its last entry must be
        // the change to StageSelectScene.
        GoogleAnalyticsConnector.Events.Clear();
        World.StartAtStageSelect();

        Assert.Equal("ChangeScene StageSelectScene", GoogleAnalyticsConnector.Events.Last());
    }
}
