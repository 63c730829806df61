/*
 * The tests open the stage select through World, then change player data directly through
 * DataManager and call Reopen so the scene is rebuilt from it. Assertions read the StageSelectUI
 * hierarchy through Ui, the controller's releaseList, and SceneManager's selections. They cover
 * which stage buttons are usable, facility paging and the background fade, character release
 * popups, the volume settings, the video reward and its cooldown, the money label, and the lab and
 * wall buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageSelectTests
{
    private static DataManager Data => DataManager.Instance;
    /// <summary>
    /// The singleton is read on each access, so it follows the controller of the current scene
    /// load.
    /// </summary>
    private static StageSelectControlelr Controller => StageSelectControlelr.Instance;

    /// <summary>
    /// FindChild below the UI root also reaches inactive objects, so activeSelf can be checked on
    /// hidden buttons.
    /// </summary>
    private static GameObject Ui(string path) => GameObject.Find("StageSelectUI(Clone)").transform.FindChild(path).gameObject;
    /// <summary>
    /// Locked stages and the paging limits show as non-interactable buttons, not inactive ones, so
    /// this reads interactable.
    /// </summary>
    private static bool Usable(string path) => Ui(path).GetComponent<Button>().interactable;

    /// <summary>
    /// Reopens the app over the same player data and waits for the stage select.
    /// </summary>
    private static void Reopen()
    {
        World.Restart();
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene" && !TransitionManager.Instance.isFading));
    }

    [Fact]
    public void StagesAreButtons_ANewPlayerCanPlayTheFirst_AndAStageButtonStartsThatStage()
    {
        World.StartAtStageSelect();
        Assert.Equal(1, Ui("ScrollView/StageSelectButtons/もやし畑/Stage1").GetComponent<StageSelectButton>().StageID);
        Assert.True(Usable("ScrollView/StageSelectButtons/もやし畑/Stage1"));
        Assert.False(Usable("ScrollView/StageSelectButtons/もやし畑/Stage2"));
        Assert.False(Usable("ScrollView/StageSelectButtons/もやし工場/Stage21"));

        // Clicking the locked Stage2 leaves the scene unchanged.
        World.Do("click Stage2");
        Assert.Equal("StageSelectScene", Host.SceneName);
        World.Do("click Stage1");
        Assert.True(World.RunUntil(() => Host.SceneName == "GamePlayScene", 2f));
        Assert.Equal(1, SceneManager.Instance.SelectedStageID);
    }

    [Fact]
    public void Paging_StaysWithinReleasedFacilities_AndFadesTheBackground()
    {
        World.StartAtStageSelect();
        ScrollSnapSelector scroll = Ui("ScrollView").GetComponent<ScrollSnapSelector>();
        // With one facility released, NextPage stays on page 0 and the next button is disabled.
        scroll.NextPage();
        Assert.Equal(0, scroll.HIndex);
        Assert.False(Usable("NextButton"));

        // The facility is released in player data only, so the reopen is needed for the buttons to
        // reflect it.
        Data.UserParams.UpdateReleaseFacility();
        Reopen();
        scroll = Ui("ScrollView").GetComponent<ScrollSnapSelector>();
        Assert.True(Usable("ScrollView/StageSelectButtons/もやし工場/Stage21"));
        Assert.False(Usable("PrevButton"));
        Transform pages = Ui("ScrollView/StageSelectButtons").transform;
        float first = pages.localPosition.x;

        World.Do("click NextButton", "wait 1");
        Assert.Equal(1, SceneManager.Instance.SelectedFacilityID);
        // A page is 960 units wide, so one step moves the buttons 960 to the left, within a
        // tolerance of 1.
        Assert.Equal(first - 960f, pages.localPosition.x, 1f);
        Assert.Equal(1f, Ui("Background/TempBackground").GetComponent<Image>().color.a, 2);
        Assert.False(Usable("NextButton"));
        // Further NextPage calls stop at index 1, the last released facility.
        scroll.NextPage();
        scroll.NextPage();
        Assert.Equal(1, scroll.HIndex);

        // Reloading the scene keeps SelectedFacilityID, so it opens on the second page with the
        // bg_2 background.
        SceneManager.Instance.ChangeScene("StageSelectScene");
        World.Do("wait 1");
        pages = Ui("ScrollView/StageSelectButtons").transform;
        Assert.Equal(first - 960f, pages.localPosition.x, 1f);
        Image top = Ui("Background/TempBackground").GetComponent<Image>();
        Assert.Equal(("bg_2", 1f), (top.sprite.name, top.color.a));
        World.Do("click PrevButton");
        // Just after the click the fade has begun, and after a second bg_1 is fully shown.
        Assert.True(top.color.a < 1f);
        World.Do("wait 1");
        Assert.Equal(("bg_1", 1f), (top.sprite.name, top.color.a));
        Assert.Equal(0, SceneManager.Instance.SelectedFacilityID);
        Assert.Equal(first, pages.localPosition.x, 1f);
        Assert.False(Usable("PrevButton"));
    }

    [Fact]
    public void ReleasePopup_ShowsTheCharacter_OkClosesIt_WatchOpensTheWatchScene()
    {
        World.StartAtStageSelect();
        // One star on stage 1 meets the first character's release condition.
        Data.UserStages.UpdateStageScore(1, 1);
        Reopen();
        Assert.Equal(Moyashi.Type.Normal, SceneManager.Instance.SelectedMoyashi);
        Assert.NotNull(GameObject.Find("ReleaseMoyashiPopupCanvas(Clone)/ReleaseMoyashiName"));
        Assert.NotNull(GameObject.Find("ReleaseMoyashiParent(Clone)/ReleaseMoyashi(Clone)"));
        Assert.True(Ui("InformationButton").activeSelf);

        // The OK button only appears after the release animation, here after 4 seconds.
        Assert.Null(GameObject.Find("OKButton(Clone)"));
        World.Do("wait 4");
        Assert.NotNull(GameObject.Find("MoyashiReleasePopup(Clone)/SharePostButton(Clone)"));
        World.Do("click OKButton(Clone)");
        Assert.Null(GameObject.Find("MoyashiReleasePopup(Clone)"));
        Assert.Null(GameObject.Find("ReleaseMoyashiParent(Clone)"));
        Assert.Null(GameObject.Find("ReleaseMoyashiPopupCanvas(Clone)"));
        // OK empties releaseList along with the popups.
        Assert.Empty(Controller.releaseList);

        Data.UserStages.UpdateStageScore(2, 2);
        Reopen();
        World.Do("wait 4", "click WatchButton(Clone)");
        Assert.True(World.RunUntil(() => Host.SceneName == "WatchScene", 2f));
        Assert.Equal(Moyashi.Type.Regent, SceneManager.Instance.SelectedMoyashi);
    }

    /// <summary>
    /// Below a star condition nothing is released; reaching several at once registers each of them;
    /// a registered character is not announced again.
    /// </summary>
    [Fact]
    public void ReleaseRules()
    {
        World.StartAtStageSelect();
        Assert.Empty(Controller.releaseList);
        Assert.Null(GameObject.Find("MoyashiReleasePopup(Clone)"));
        Assert.False(Ui("InformationButton").activeSelf);

        // Three stars on stage 1 release Normal and Regent in one start, in that order, but not
        // character 3.
        Data.UserStages.UpdateStageScore(1, 3);
        Reopen();
        Assert.Equal(new List<Moyashi.Type> { Moyashi.Type.Normal, Moyashi.Type.Regent }, Controller.releaseList);
        Assert.True(Data.UserMoyashies.ExistMoyashiRelease(1) && Data.UserMoyashies.ExistMoyashiRelease(2));
        Assert.False(Data.UserMoyashies.ExistMoyashiRelease(3));

        Data.UserStages.UpdateStageScore(2, 2);
        Reopen();
        // Stage 2 adds only Itsutsugo, and the characters already registered are not listed again.
        Assert.Equal(new List<Moyashi.Type> { Moyashi.Type.Itsutsugo }, Controller.releaseList);
        Reopen();
        // Reopening once more lists and announces nothing.
        Assert.Empty(Controller.releaseList);
        Assert.Null(GameObject.Find("MoyashiReleasePopup(Clone)"));
    }

    [Fact]
    public void Settings_SlidersChangeTheVolumes_CloseSaves_NextStartReadsThem()
    {
        World.StartAtStageSelect();
        World.Do("click SettingButton", "slide BGMSlider 0.25", "slide SESlider 0.75");
        Assert.Equal(0.25f, SoundManager.Instance.volume.BGM);
        Assert.Equal(0.75f, SoundManager.Instance.volume.SE);
        // The sliders change SoundManager at once, but the stored bgm_volume keeps 1 until the
        // settings are closed.
        Assert.Equal(1f, Data.UserParams.GetUserParamForFloat("bgm_volume"));

        World.Do("click CloseSettingButton");
        Assert.False(Ui("SettingPopup").activeSelf);
        Reopen();
        Assert.Equal(0.25f, SoundManager.Instance.volume.BGM);
        Assert.Equal(0.75f, SoundManager.Instance.volume.SE);
    }

    [Fact]
    public void VideoReward_PaysShowsThePopup_RefreshesTheInformation_AndStartsTheCooldown()
    {
        World.StartAtStageSelect();
        // The movie button becomes usable only after some frames, so the test waits up to 2
        // seconds.
        Assert.True(World.RunUntil(() => Usable("MovieButton"), 2f));
        Data.UserMoyashies.ReleaseMoyashi(1);
        // The character is released directly in data, and the information button stays hidden
        // until something refreshes it.
        Assert.False(Ui("InformationButton").activeSelf);

        World.Do("click MovieButton", "wait 2");
        int incentive = Data.Facilities.GetIncentive(0, "video_incentive");
        Assert.Equal(incentive, Data.UserMoney);
        // The popup may write the plus sign full-width, so it is normalised before the match.
        Assert.Contains("+" + incentive, GameObject.Find("CommonPopup(Clone)/CommonPopup/PopupBackground/Text").GetComponent<Text>().text.Replace('＋', '+'));
        Assert.True(Ui("InformationButton").activeSelf);
        Assert.NotEqual("0", Data.UserParams.GetUserParamForString("play_movie_time"));
        // The cooldown counts real seconds: a second may have passed since the reward.
        Assert.InRange(long.Parse(Ui("MovieButton/Text").GetComponent<Text>().text.TrimEnd('s')), Controller.videoAdInterval_ - 1, Controller.videoAdInterval_);
        Assert.False(Usable("MovieButton"));

        World.Do("click CloseButton");
        Assert.Null(GameObject.Find("CommonPopup(Clone)"));

        // The ad paused the app and its end resumed it: the sound is back and a new ad loads.
        Assert.False(SoundManager.Instance.volume.Mute);
        Assert.True(World.RunUntil(() => VideoAdManager.Instance.movieReady_, 7f));
        // Moving the recorded play time back by one interval ends the cooldown without waiting for
        // it.
        VideoAdManager.Instance.playMovieTime_ -= Controller.videoAdInterval_;
        Assert.True(World.RunUntil(() => Usable("MovieButton"), 2f));
        World.Do("click MovieButton", "wait 2");
        // The second reward adds the same incentive again.
        Assert.Equal(2 * incentive, Data.UserMoney);
    }

    [Fact]
    public void Money_Lab_AndWall()
    {
        World.StartAtStageSelect();
        Data.UserParams.UpdateUserMoney(250);
        Data.UpdateUserMoney(250);
        World.Do("wait 0.1");
        // After 0.1 seconds the Money label shows the new amount without a reopen.
        Assert.Equal("250", Ui("Money").GetComponent<Text>().text);

        World.Do("click WallButton");
        Assert.Equal(Data.Text["wall_url_android"], Host.LastOpenedUrl);
        World.Do("click LabButton");
        Assert.True(World.RunUntil(() => Host.SceneName == "LabScene", 2f));
    }
}
