/*
 * Tests of the lab scene's cards and research purchases, and of the watch scene's display and
 * touch gestures. Player state is written through DataManager before a scene is entered or
 * reloaded, so the scene builds from that state; Enter does this and then waits out the fade.
 * Commands go through World (click, wait, drag, pinch), and results are read by finding objects by
 * name and path. The helpers don't check for null, so a missing object or path ends in a
 * NullReferenceException rather than a failed assertion.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LabWatchTests
{
    private static DataManager Data => DataManager.Instance;

    /// <summary>
    /// From the stage select, with that money and those characters released, into the scene as
    /// the lab button (or a card's watch button) goes there.
    /// </summary>
    private static void Enter(string scene, int money, params int[] released)
    {
        World.StartAtStageSelect();
        // Money is set through the same two calls the lab test uses; after a purchase,
        // Data.UserMoney and UserParams.GetUserMoney(true) are both checked.
        Data.UserParams.UpdateUserMoney(money);
        Data.UpdateUserMoney(0);
        foreach (int id in released) Data.UserMoyashies.ReleaseMoyashi(id);
        SceneManager.Instance.ChangeScene(scene);
        // Waiting for the fade to end, and not only for the scene name, lets later lookups find
        // the new scene's objects.
        Assert.True(World.RunUntil(() => Host.SceneName == scene && !TransitionManager.Instance.isFading));
    }

    /// <summary>
    /// The tests treat card i as the character with id i + 1: with character 2 released, Card(1) is
    /// the card whose research raises Regent.
    /// </summary>
    private static Transform Card(int index) => GameObject.Find("LabUI(Clone)").transform.FindChild("ScrollListView/Content").GetChild(index);
    private static string Text(Transform t, string path) => t.FindChild(path).GetComponent<Text>().text;
    private static GameObject Canvas(string path) => GameObject.Find("WatchCanvas").transform.FindChild(path).gameObject;
    private static string PopupText() => GameObject.Find("CommonPopup(Clone)").transform.FindChild("CommonPopup/PopupBackground/Text").GetComponent<Text>().text;

    [Fact]
    public void Lab_ShowsACardPerCharacter_LockedOnesAsSilhouettes_OpenOnesWithLevelAndPrice()
    {
        // Scores 3 and 2 add up to the 5 that SumStar must show.
        World.StartAtStageSelect();
        Data.UserStages.UpdateStageScore(1, 3);
        Data.UserStages.UpdateStageScore(2, 2);
        Data.UserMoyashies.ReleaseMoyashi(1);
        Data.UserParams.UpdateUserMoney(50);
        Data.UpdateUserMoney(0);
        World.Do("click LabButton", "wait 1");
        Assert.Equal("LabScene", Host.SceneName);

        // Eleven cards, one per character, whether released or not.
        Assert.Equal(11, GameObject.Find("LabUI(Clone)").transform.FindChild("ScrollListView/Content").childCount);
        Assert.Equal("5", GameObject.Find("LabUI(Clone)").transform.FindChild("MoneyBackground/SumStar").GetComponent<Text>().text);
        Transform open = Card(0);
        Assert.Equal("研究レベル1", Text(open, "MoyashiDetail/LevelBG/ResearchLevel"));
        Assert.Equal("研究レベル2", Text(open, "MoyashiDetail/NextLevelBG/ResearchLevel"));
        Assert.Equal("100えん", Text(open, "MoyashiDetail/ResearchButton/Price"));
        Assert.False(open.FindChild("ReleaseInfo").gameObject.activeSelf);
        // 50 is short of 100: red price, the shortage text, the button off.
        Assert.Equal(Color.red, open.FindChild("MoyashiDetail/ResearchButton/Price").GetComponent<Text>().color);
        Assert.True(open.FindChild("MoyashiDetail/ResearchButton/Lack").gameObject.activeSelf);
        Assert.False(Host.Click("ResearchButton"));

        // Card 1 is not released, so it shows a black image, no details and the release condition
        // text instead.
        Transform locked = Card(1);
        Assert.Equal(Color.black, locked.FindChild("Image").GetComponent<Image>().color);
        Assert.False(locked.FindChild("MoyashiDetail").gameObject.activeSelf);
        Assert.Equal("3で図鑑登録", Text(locked, "ReleaseInfo/Text"));
        // The last card shows ???? and no star in place of a condition.
        Transform notice = Card(10);
        Assert.Equal("????", Text(notice, "ReleaseInfo/Text"));
        Assert.False(notice.FindChild("ReleaseInfo/Star").gameObject.activeSelf);
    }

    [Fact]
    public void Research_SpendsEachLevelsPrice_SavesTheLevel_AndStopsAtTheLast()
    {
        Enter("LabScene", 600, 2);
        Transform card = Card(1);
        // Prices by level: 150 to reach level 2, then 450 to reach level 3, so 600 − 150 = 450 and
        // then 450 − 450 = 0.
        Assert.Equal("150えん", Text(card, "MoyashiDetail/ResearchButton/Price"));

        World.Do("click ResearchButton");
        Assert.Equal(450, Data.UserMoney);
        Assert.Equal(450, Data.UserParams.GetUserMoney(true));
        Assert.Equal(2, Data.UserMoyashies.GetReserachLevel(Moyashi.Type.Regent));
        Assert.Equal("研究レベル2", Text(card, "MoyashiDetail/LevelBG/ResearchLevel"));
        Assert.Equal("研究レベルMAX", Text(card, "MoyashiDetail/NextLevelBG/ResearchLevel"));
        Assert.Equal("450えん", Text(card, "MoyashiDetail/ResearchButton/Price"));
        Assert.Equal(Data.Text["levelup_text_1"], PopupText());
        // With 450 money and a 450 price the shortage text is off, so money equal to the price is
        // enough.
        Assert.False(card.FindChild("MoyashiDetail/ResearchButton/Lack").gameObject.activeSelf);

        // The second purchase leaves 0 and reaches level 3, the last, so the level box shows MAX
        // and the buying controls are hidden.
        World.Do("click CloseButton", "click ResearchButton");
        Assert.Equal(0, Data.UserParams.GetUserMoney(true));
        Assert.Equal(3, Data.UserMoyashies.GetReserachLevel(Moyashi.Type.Regent));
        Assert.Equal("研究レベルMAX", Text(card, "MoyashiDetail/LevelBG/ResearchLevel"));
        Assert.Equal(Data.Text["levelup_text_2"], PopupText());
        foreach (string hidden in new[] { "ResearchButton", "LevelArrow", "NextLevelBG" })
            Assert.False(card.FindChild("MoyashiDetail/" + hidden).gameObject.activeSelf);
    }

    [Fact]
    public void WatchButton_ShowsThatCharacter_WithTheRewardNotice_AndGoesBack()
    {
        // Character 3 is released but not yet viewed, so it counts as unbrowsed.
        Enter("LabScene", 0, 3);
        // The reward flag is set before entering the watch scene; after the flag is cleared, the
        // scene is reloaded before the panel is checked again.
        Data.CanShareReward = true;
        Assert.True(Data.UserMoyashies.HasUnbrowsedMoyashi());
        World.Do("click WatchButton", "wait 1");
        Assert.Equal("WatchScene", Host.SceneName);
        Assert.NotNull(GameObject.Find("itsutsugo_moyashiObj(Clone)"));
        Assert.Equal("研究レベル1", Canvas("WatchLevel").GetComponent<Text>().text);
        Assert.Equal("いつも五本いっしょのもやし。", Canvas("InfoBg").GetComponent<Text>().text);
        Assert.Equal("Zukan_TextName_itsutsugo_moyashi", Canvas("WatchMoyashiName").GetComponent<Image>().sprite.name);
        Assert.True(Canvas("IncentiveNotiPanel").activeSelf);

        Data.CanShareReward = false;
        SceneManager.Instance.ChangeScene("WatchScene");
        World.Do("wait 1");
        Assert.False(Canvas("IncentiveNotiPanel").activeSelf);

        World.Do("click BackButton", "wait 1");
        Assert.Equal("StageSelectScene", Host.SceneName);
        Assert.Null(GameObject.Find("InformationButton"));
    }

    [Fact]
    public void WatchGestures_UnlockWithTheResearchLevel()
    {
        // Level 1: touches do nothing; the move icon and both gesture buttons are locked.
        Enter("WatchScene", 0, 2);
        Transform model = GameObject.Find("regent_moyashiObj(Clone)").transform;
        World.Do("drag 300 800 600 800", "pinch 100 400");
        // The identity rotation and z at -3.5 are the starting state, and neither the drag nor the
        // pinch changes them.
        Assert.Equal((Quaternion.identity, -3.5f), (model.rotation, model.position.z));
        Assert.NotNull(Canvas("MoveIcon").transform.FindChild("LockIcon(Clone)"));
        Assert.False(Canvas("BowButton").GetComponent<Button>().interactable);
        Assert.False(Canvas("HighButton").GetComponent<Button>().interactable);

        // Level 2: a sideways finger turns, an upward one raises, two spreading fingers zoom in.
        Data.UserMoyashies.ResearchLevelUp(2, 2, 0);
        // The level is written straight to the data, so the scene is reloaded and the model is
        // looked up again in it.
        SceneManager.Instance.ChangeScene("WatchScene");
        World.Do("wait 1");
        model = GameObject.Find("regent_moyashiObj(Clone)").transform;
        World.Do("drag 300 800 600 800");
        Assert.NotEqual(Quaternion.identity, model.rotation);
        // The upward drag must set local y to 0.5, and the pinch after it must move z from -3.5 to
        // -3.75; both are compared to 3 decimals.
        World.Do("drag 480 600 480 900");
        Assert.Equal(0.5f, model.localPosition.y, 3);
        World.Do("pinch 100 400");
        Assert.Equal(-3.75f, model.position.z, 3);
        Assert.False(Canvas("BowButton").GetComponent<Button>().interactable);

        // Level 3: the bow and high buttons play their gestures for a moment.
        Data.UserMoyashies.ResearchLevelUp(2, 3, 0);
        SceneManager.Instance.ChangeScene("WatchScene");
        World.Do("wait 1", "click BowButton");
        Animator animator = GameObject.Find("regent_moyashiObj(Clone)").GetComponent<Animator>();
        Assert.True(animator.GetBool("isBow_"));
        World.Do("wait 1", "click HighButton");
        Assert.True(animator.GetBool("isHigh_"));
        World.Do("wait 1");
        // One second later isHigh_ is off again; isBow_ is checked only right after its click.
        Assert.False(animator.GetBool("isHigh_"));
    }
}
