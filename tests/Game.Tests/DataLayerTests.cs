/*
 * Tests that money, stage scores and released characters written through DataManager survive a
 * restart, and that each moyashi name and its type convert into each other.
 */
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
    public void ASecondStartKeepsThePlayersRows()
    {
        World.StartAtStageSelect();
        DataManager.Instance.UserParams.UpdateUserMoney(77);
        DataManager.Instance.UserStages.UpdateStageScore(1, 2);
        DataManager.Instance.UserMoyashies.ReleaseMoyashi(3);

        // Restart starts the game again, and the test waits for the stage select; the values read
        // after that must come from the saved rows.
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
        // NotEmpty keeps the loop from passing with no rows; each name must come back unchanged
        // after going to a type and back.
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
