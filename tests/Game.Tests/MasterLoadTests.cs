/*
 * Each test runs the start-up through World, then checks how the master data from the loopback
 * server was applied, reading DataManager's tables and the console log captured by Output. A first
 * start loads the tables and stores master_version "1". A restart with the same version keeps a
 * locally edited row, while a forceUpdate flag of 1 reloads it. The debug flags release stages and
 * facilities, and a missing master file keeps the game on Title.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Start-up: DataManager fetches the master data from the server replacement and builds the
/// tables, then moves on to the stage select.
/// </summary>
public class MasterLoadTests
{
    /// <summary>
    /// Console.Out is swapped for a StringWriter only while run executes. The finally block
    /// restores it even when run throws, so a failing test cannot leave the console redirected.
    /// </summary>
    private static string Output(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { run(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    private static float Param(string key) => DataManager.Instance.Params.GetParam(key);

    [Fact]
    public void FirstStartBuildsTheTablesAndReachesTheStageSelect()
    {
        string log = Output(() => World.StartAtStageSelect());

        // Splitting on newlines needs a line that is exactly "update", so a log line such as "not
        // update" does not satisfy it.
        Assert.Contains("update", log.Split('\n'));
        Assert.Equal(1f, Param("release_satege_condition"));
        Assert.NotEmpty(DataManager.Instance.Text["wall_url_android"]);
        Assert.Equal((int)Param("share_reward_interval"), DataManager.Instance.ShareRewardInterval);
        Assert.Equal("1", DataManager.Instance.UserParams.GetUserParamForString("master_version"));
    }

    [Fact]
    public void TheSameMasterVersionKeepsTheTablesAndAForcedUpdateRebuildsThem()
    {
        World.StartAtStageSelect();
        // This SQL edit marks the table: if the next start rebuilt the tables, the value would go
        // back to the master's 1.
        DataManager.Instance.Params.ExecuteNonQuery("update params set value = 9 where key = 'release_satege_condition';");

        string log = Output(() => { World.Restart(); World.RunUntil(() => Host.SceneName == "StageSelectScene"); });
        Assert.Contains("not update", log);
        Assert.Equal(9f, Param("release_satege_condition"));
        Assert.NotEmpty(DataManager.Instance.Text["share_url"]);

        // The master_version stays the same here, so only the forceUpdate flag of 1 makes this
        // start reload, replacing the 9 with 1.
        World.Restart(master: json => json.Replace("\"forceUpdate\": 0", "\"forceUpdate\": 1"));
        World.RunUntil(() => Host.SceneName == "StageSelectScene");
        Assert.Equal(1f, Param("release_satege_condition"));
    }

    [Fact]
    public void DebugFlagsReleaseEverythingAndShowTheTestButtons()
    {
        World.Start(master: json => json.Replace("\"debug_mode_1\": 0", "\"debug_mode_1\": 1")
            .Replace("\"debug_mode_2\": 0", "\"debug_mode_2\": 1")
            .Replace("\"request_mode\": \"0.0.0\"", "\"request_mode\": \"" + AppVersion.GetAppVersionName() + "\""));
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene"));

        Assert.Equal(4, DataManager.Instance.UserParams.GetReleaseFacilityNum());
        Assert.Equal(0, DataManager.Instance.UserStages.GetScore(100));
        Assert.Equal(100, DataManager.Instance.UserStages.GetProgressStage());
        Assert.True(DataManager.Instance.TestButtonMode);
        Assert.True(DataManager.Instance.RequestMode);
    }

    [Fact]
    public void AnUnreachableMasterLeavesThePlayerOnTheTitle()
    {
        string log = Output(() =>
        {
            // An edit returning null makes World delete the served file, so the request fails.
            World.Start(master: json => null);
            // RunUntil returns false once the 3 seconds pass, and that result is deliberately not
            // asserted; the scene is checked afterwards.
            World.RunUntil(() => Host.SceneName != "Title", 3f);
        });

        Assert.Contains("WWW Error", log);
        Assert.Equal("Title", Host.SceneName);
    }
}
