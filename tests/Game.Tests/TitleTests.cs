using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
    private static bool At(string scene) => Host.SceneName == scene && !TransitionManager.Instance.isFading;

    /// <summary>
    /// The title as the Player builds it. With the master server unreachable the title stays, so
    /// its buttons can be used: OK fades to InterstitialScene (showing the active panel during the
    /// fade, sending the event), the start button goes to the stage select, and TitleButton loads
    /// the master data again, which moves on to the stage select by itself.
    /// </summary>
    [Fact]
    public void TitlePopup_Buttons_AndTheMasterLoad()
    {
        World.StartAtStageSelect();
        string shipped = File.ReadAllText(World.MasterJson);

        World.Restart(master: json => null);
        World.RunUntil(() => false, 1f);
        Assert.Equal("Title", Host.SceneName);
        Assert.NotNull(GameObject.Find("Canvas(Clone)/TitlePopup(Clone)"));
        GameObject panel = SceneManager.Instance.ActivePanel;
        Assert.False(panel.activeSelf);

        GoogleAnalyticsConnector.Events.Clear();
        World.Do("click OK");
        Assert.True(panel.activeSelf);
        Assert.Contains("ChangeScene InterstitialScene", GoogleAnalyticsConnector.Events);
        Assert.True(World.RunUntil(() => At("InterstitialScene"), 2f));
        Assert.False(panel.activeSelf);

        World.Restart();
        World.Do("click StartButton");
        Assert.True(World.RunUntil(() => At("StageSelectScene"), 2f));

        World.Restart();
        World.RunUntil(() => false, 1f);
        Assert.Equal("Title", Host.SceneName);
        File.WriteAllText(World.MasterJson, shipped);
        World.Do("click TitleButton");
        Assert.True(World.RunUntil(() => At("StageSelectScene"), 3f));
    }
}
