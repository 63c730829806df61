using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The data layer's rules, through the real SQLite file of a started game.
/// </summary>
public class DataLayerTests
{
    [Fact]
    public void MoneyIsSetAddedToAndFailuresCounted()
    {
        World.StartAtStageSelect();
        UserParamDAO user = DataManager.Instance.UserParams;

        user.UpdateUserMoney(120);
        Assert.Equal(150, user.UpdateUserMoney_v2(30));
        Assert.Equal(150, user.GetUserMoney(true));

        int failed = user.GetUserParamForInt("failed_count");
        user.IncrementFailedCount();
        Assert.Equal(failed + 1, user.GetUserParamForInt("failed_count"));
    }

    [Fact]
    public void FacilityReleaseVolumesAndTextsRoundTrip()
    {
        World.StartAtStageSelect();
        UserParamDAO user = DataManager.Instance.UserParams;

        Assert.Equal(0, user.GetReleaseFacilityNum());
        user.UpdateReleaseFacility();
        Assert.Equal(1, user.GetReleaseFacilityNum());

        user.UpdateUserParamForFloat("bgm_volume", 0.25f);
        Assert.Equal(0.25f, user.GetUserParamForFloat("bgm_volume"));

        user.UpdateUserParamForString("master_version", "it's 2");
        Assert.Equal("it's 2", user.GetUserParamForString("master_version"));
    }

    [Fact]
    public void ASecondStartKeepsThePlayersRows()
    {
        World.StartAtStageSelect();
        DataManager.Instance.UserParams.UpdateUserMoney(77);
        DataManager.Instance.UserStages.UpdateStageScore(1, 2);
        DataManager.Instance.UserMoyashies.ReleaseMoyashi(3);

        World.Restart();
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene"));

        Assert.Equal(77, DataManager.Instance.UserMoney);
        Assert.Equal(2, DataManager.Instance.UserStages.GetScore(1));
        Assert.True(DataManager.Instance.UserMoyashies.ExistMoyashiRelease(3));
    }

    [Fact]
    public void MasterNamesAndTypesMapBothWays()
    {
        World.StartAtStageSelect();
        DataTable names = DataManager.Instance.Moyashies.ExecuteQuery("select name from moyashi;");
        Assert.NotEmpty(names.Rows);
        foreach (DataRow row in names.Rows)
        {
            string name = (string)row["name"];
            Assert.Equal(name, MoyashiUtil.GetNameFromMoyashiType(MoyashiUtil.GetMoyashiTypeFromName(name)));
        }
        Assert.Equal(Moyashi.Type.Cucumber, MoyashiUtil.GetMoyashiTypeFromName("cucumber"));
        Assert.Equal("yase_moyashi", MoyashiUtil.GetNameFromMoyashiType(Moyashi.Type.Yase));
    }
}
