/*
 * Helpers drive the GamePlayScene through World commands. Enter clicks a stage button and waits
 * for the rules popup. StartPlay seeds Host, clicks a start button, dismisses a tutorial popup if
 * one opens, and waits for GameStatus.Play. Swipe waits for sprout 1 and swipes it by its Rule.
 * StartWith and StartAllReleased start once, change master or player data, then restart over the
 * same data. The tests check rule ratios, the countdown, spawn slots, scoring and lives, pause,
 * results and money, stage release and the interstitial count.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Play and result (jobs 6 and 7), driven through the GamePlayScene as the Player builds it.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// These shortcuts read the singletons again on each access, so they follow whatever instance
    /// the current scene load created.
    /// </summary>
    static GameSystemManager Game => GameSystemManager.Instance;
    static DataManager Data => DataManager.Instance;

    /// <summary>From the stage select into the stage's play scene, the rules popup up.</summary>
    static void Enter(int stage)
    {
        World.Do("click Stage" + stage);
        // Waiting for the fade to end, as well as for the scene name, keeps the StartButton click
        // from landing while the transition still runs.
        Assert.True(World.RunUntil(() => Host.SceneName == "GamePlayScene" && !TransitionManager.Instance.isFading), "no play scene");
        Assert.NotNull(GameObject.Find("StartButton"));
    }

    /// <summary>Starts the stage (normal or test) through the rules popup until play runs.</summary>
    static void Begin(int stage, bool test = false)
    {
        Enter(stage);
        StartPlay(test);
    }

    static void StartPlay(bool test = false)
    {
        // Host is seeded with a fixed value right before the start click, so whatever randomness
        // Host supplies to the play runs the same way each time.
        Host.Seed(7);
        World.Do("click " + (test ? "TestStartButton" : "StartButton"));
        // The popup only opens for stages with a tutorial. Play stays at Stop until its OK is
        // clicked, as NormalStartShowsTheTutorialOrTheCountdownThenPlays checks.
        if (GameObject.Find("TutorialPopupCanvas(Clone)") != null) World.Do("click OK");
        // Five seconds covers the countdown, which the tutorial test shows reaches Play within 4.
        Assert.True(World.RunUntil(() => Game.Status == GameSystemManager.GameStatus.Play, 5), "no play");
    }

    static void Retry()
    {
        World.Do("click Retry");
        // The scene name is already GamePlayScene before the retry, so only the StartButton coming
        // back shows the reloaded rules popup is ready.
        Assert.True(World.RunUntil(() => Host.SceneName == "GamePlayScene" && GameObject.Find("StartButton") != null), "no retry");
        StartPlay();
    }

    /// <summary>A second start over the same data with an edited master (a new version, so it is stored).</summary>
    static void StartWith(string pattern, string replacement)
    {
        World.StartAtStageSelect();
        // Bumping master_version from "1" to "2" makes the restart store the edited master. With
        // the version unchanged the stored tables would be kept, as MasterLoadTests shows. The
        // regex runs on the already bumped text.
        World.EditMaster(json => Regex.Replace(json.Replace("\"master_version\": \"1\"", "\"master_version\": \"2\""), pattern, replacement));
        World.Restart();
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene" && !TransitionManager.Instance.isFading));
    }

    static void StartWithParam(string key, int value)
    {
        // Group 1 captures the key and the text up to the value, and only the digits after it are
        // replaced. For example, with key interstitial_ad_interval and value 2, whatever digits
        // followed `"value": ` become 2.
        StartWith("(\"key\": \"" + key + "\", \"value\": )\\d+", "${1}" + value);
        // If the key or the JSON spacing does not match the pattern, Regex.Replace changes nothing
        // and this check fails, rather than the test running on the shipped value.
        Assert.Equal(value, (int)Data.Params.GetParam(key));
    }

    /// <summary>A player who has released stages 2 to 4, back at the stage select.</summary>
    static void StartAllReleased(Func<string, string> master = null)
    {
        World.StartAtStageSelect(master);
        // ReleaseStage writes player data directly, so the restart is needed for the stage select
        // to build its buttons from it.
        for (int stage = 2; stage <= 4; stage++) Data.UserStages.ReleaseStage(stage);
        World.Restart();
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene" && !TransitionManager.Instance.isFading));
    }

    /// <summary>The master data's debug_mode_2, which shows the test start button.</summary>
    static string TestButtons(string json) => json.Replace("\"debug_mode_2\": 0", "\"debug_mode_2\": 1");

    /// <summary>
    /// This is the sprout Commands addresses as 1, the same number the swipe command uses; it is
    /// null while no such sprout is on the field.
    /// </summary>
    static Moyashi Sprout() => Commands.Sprout(1);

    /// <summary>
    /// The rule is looked up by the sprout's runtime type, so each character kind answers with its
    /// own direction.
    /// </summary>
    static bool IsPull(Moyashi m) => Game.MoyashiRule[m.GetType()].direction_ == GameSystemManager.SwipeDirection.Pull;

    /// <summary>Waits for a sprout and swipes it the way its rule says (or the other way).</summary>
    static void Swipe(bool right)
    {
        Assert.True(World.RunUntil(() => Sprout() != null, 5), "no sprout");
        // With right true, the swipe matches the rule: pull for a pull sprout, push otherwise.
        // With right false it is reversed, so Swipe(false) on a pull sprout sends push.
        World.Do("swipe 1 " + (IsPull(Sprout()) == right ? "pull" : "push"));
    }

    static void PlayToEnd(bool win)
    {
        while (Game.Status == GameSystemManager.GameStatus.Play) Swipe(win);
        Assert.True(World.RunUntil(() => GameObject.Find("ResultPopup(Clone)") != null, 3), "no result");
    }

    static string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    static int FailedCount => Data.UserParams.GetUserParamForInt("failed_count");

    [Fact]
    public void RulesPopupListsThePullAndPushCharacters()
    {
        StartAllReleased();
        Enter(4);
        Assert.Equal(2, GameObject.Find("PopupFrame/PullBG").transform.childCount);
        Assert.Equal(2, GameObject.Find("PopupFrame/PushBG").transform.childCount);
        // The sprouts take interleaved slices of the ratios: pull 1, push 1, pull 2, push 2.
        Rule[] rules = { Game.MoyashiRule[Moyashi.Type.Normal], Game.MoyashiRule[Moyashi.Type.Regent], Game.MoyashiRule[Moyashi.Type.Neko], Game.MoyashiRule[Moyashi.Type.Slime] };
        // Rounding to three places absorbs float error in the summed ratios. Normal takes 0 to 0.4
        // and each of the other three a 0.2 slice, ending at 1.
        Assert.Equal(new[] { 0f, 0.4f, 0.6f, 0.8f }, rules.Select(r => (float)Math.Round(r.min_, 3)));
        Assert.Equal(new[] { 0.4f, 0.6f, 0.8f, 1f }, rules.Select(r => (float)Math.Round(r.max_, 3)));
        Assert.Equal(GameSystemManager.SwipeDirection.Push, rules[3].direction_);
    }

    [Fact]
    public void NormalStartShowsTheTutorialOrTheCountdownThenPlays()
    {
        World.StartAtStageSelect();
        Enter(1);
        World.Do("click StartButton");
        Assert.Equal(Data.Stages.GetTutorial(1), Text("TutorialPopupCanvas(Clone)/CommonPopup/PopupBackground/Text"));
        // Five seconds pass with the tutorial open and play never starts, so the countdown waits
        // for OK.
        World.Do("wait 5");
        Assert.Equal(GameSystemManager.GameStatus.Stop, Game.Status);
        World.Do("click OK");
        Assert.NotNull(GameObject.Find("CountDownPanel(Clone)"));
        Assert.True(World.RunUntil(() => Game.Status == GameSystemManager.GameStatus.Play, 4));
        // The countdown panel is gone once play begins.
        Assert.Null(GameObject.Find("CountDownPanel(Clone)"));

        // Stage 2 has no tutorial: the countdown runs at once.
        StartAllReleased();
        Enter(2);
        World.Do("click StartButton");
        Assert.Null(GameObject.Find("TutorialPopupCanvas(Clone)"));
        string seen = "";
        World.RunUntil(() =>
        {
            GameObject count = GameObject.Find("CountDownPanel(Clone)/Count");
            // A digit is appended only when it differs from the last one seen, because it stays on
            // screen for many frames. "321" therefore means three successive values.
            if (count != null && !seen.EndsWith(Text("CountDownPanel(Clone)/Count"))) seen += Text("CountDownPanel(Clone)/Count");
            return Game.Status == GameSystemManager.GameStatus.Play;
        }, 4);
        Assert.Equal("321", seen);
    }

    [Fact]
    public void TestStartPlaysWithoutJudging()
    {
        World.StartAtStageSelect(TestButtons);
        Begin(1, test: true);
        // Twenty seconds is enough to lose every life, yet status stays at Play and no result
        // opens: a test start does not end the stage on lost lives.
        World.Do("wait 20");
        Assert.True(Game.Life <= 0);
        Assert.Equal(GameSystemManager.GameStatus.Play, Game.Status);
        Assert.Null(GameObject.Find("ResultPopup(Clone)"));
    }

    [Fact]
    public void SproutsSpawnOnFreeSlotsOfTheMapByTheStageCharacters()
    {
        StartAllReleased(TestButtons);
        Begin(2, test: true);
        // Stage 2's map: tiles 0, 2, 4, 6, 8 of a 3x4 map of 5-unit tiles, facing up.
        Vector3[] slots = { new Vector3(-5, 7.5f, 0), new Vector3(5, 7.5f, 0), new Vector3(0, 2.5f, 0), new Vector3(-5, -2.5f, 0), new Vector3(5, -2.5f, 0) };
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int frame = 0; frame < 300; frame++)
        {
            // Only sprouts with a positive x scale are counted, leaving out any at zero or
            // negative scale.
            Moyashi[] field = UnityEngine.Object.FindObjectsOfType<Moyashi>().Where(m => m.transform.localScale.x > 0).ToArray();
            // Each sprout's slot point is its position plus 3 units along its up, minus 1 on y. An
            // upright sprout at (0, 0.5, 0) maps to (0, 2.5, 0).
            Vector3[] at = field.Select(m => m.transform.position + m.transform.up * 3 - new Vector3(0, 1, 0)).ToArray();
            Assert.All(at, p => Assert.Contains(slots, s => (s - p).magnitude < 0.01f));
            // The number of distinct matched slots equals the number of sprouts, so no two sprouts
            // share a slot.
            Assert.Equal(at.Length, at.Select(p => slots.First(s => (s - p).magnitude < 0.01f)).Distinct().Count());
            foreach (Moyashi m in field) seen.Add(m.gameObject.name);
            Host.Frame();
        }
        // Over 300 frames only the two prefabs for stage 2's characters appear, compared after
        // sorting the names.
        Assert.Equal(new[] { "moyashi(Clone)", "regent_moyashi(Clone)" }, seen.OrderBy(n => n));
    }

    [Fact]
    public void SwipeScoresByTheRuleAndCostsALifeOtherwise()
    {
        World.StartAtStageSelect();
        Begin(1);
        Swipe(true);
        // A correct swipe adds one to the score and leaves the starting life of 3.
        Assert.Equal((1, 3), (Game.Score, Game.Life));
        Assert.Equal("4", Text("StatusBar(Clone)/Score"));
        Swipe(false);
        Assert.Equal((1, 2), (Game.Score, Game.Life));

        // A finger moved less than one unit along the sprout judges nothing.
        Assert.True(World.RunUntil(() => Sprout() != null, 5));
        Moyashi sprout = Sprout();
        Vector3 foot = sprout.transform.position, head = sprout.GetMoyashiHead();
        Vector3 from = Vector3.Lerp(foot, head, 0.3f);
        // The finger moves 0, 0.5 and 0.9 units along the sprout, never a full unit. The first
        // touch is Began and the later ones Moved, with a frame after each.
        foreach (float d in new[] { 0f, 0.5f, 0.9f })
        {
            Touch t = new Touch { fingerId = 0, phase = d == 0 ? TouchPhase.Began : TouchPhase.Moved };
            t.position = Camera.main.WorldToScreenPoint(from + (head - foot).normalized * d);
            Host.Touch(t);
            Host.Frame();
        }
        Assert.Equal((1, 2), (Game.Score, Game.Life));
        Assert.NotEqual(Moyashi.State.Move, sprout.GetStatus());

        // Two fingers push two sprouts in the same frames: both lives go, and both their icons.
        Assert.True(World.RunUntil(() => Commands.Sprout(2) != null, 5));
        Moyashi[] two = { Sprout(), Commands.Sprout(2) };
        // For each finger, t from 0 to 1 moves the point from 80% to 20% of the way up the sprout,
        // toward its foot. Both fingers move in the same frames, and life goes from 2 to 0.
        Commands.Touches(two.Select(m => (Func<float, Vector2>)(t => Camera.main.WorldToScreenPoint(Vector3.Lerp(m.transform.position, m.GetMoyashiHead(), 0.8f - 0.6f * t)))).ToArray());
        Assert.Equal(0, Game.Life);
        World.Do("wait 1");
        Assert.Equal(0, GameObject.Find("StatusBar(Clone)/LifeGauge").transform.childCount);
    }

    [Fact]
    public void ASproutLeftUntilItsTimeWithersAndCostsALifeUntilTheLoss()
    {
        World.StartAtStageSelect();
        Begin(1);
        // With no swipes, the first sprout runs out of time and life drops from 3 to 2 without any
        // score.
        Assert.True(World.RunUntil(() => Game.Life == 2, 10));
        Assert.Equal(0, Game.Score);
        Assert.True(World.RunUntil(() => Game.Status == GameSystemManager.GameStatus.End, 20));
        Assert.Equal((GameSystemManager.Success.NO, 0), (Game.success, Game.Life));
        Assert.True(World.RunUntil(() => GameObject.Find("ResultPopup(Clone)/FailedButtons") != null, 2));
        Assert.Contains("MissStage 1", GoogleAnalyticsConnector.Events);

        // A sprout missed by a wrong swipe is not killed again when its time runs out.
        StartWith("\"destory_interval_min\": 4.0, \"destory_interval_max\": 5.0", "\"destory_interval_min\": 1.0, \"destory_interval_max\": 1.0");
        Begin(1);
        Swipe(false);
        World.Do("wait 1.5");
        Assert.Equal(2, Game.Life);
    }

    [Fact]
    public void PauseHidesTheFieldAndResumeReturns()
    {
        World.StartAtStageSelect();
        Begin(1);
        // The pause button and the "pause" command must both give the same pause state.
        foreach (string pause in new[] { "click PauseButton", "pause" })
        {
            World.Do(pause);
            Assert.Equal(GameSystemManager.GameStatus.Pause, Game.Status);
            Assert.Null(GameObject.Find("MoyashiPearent(Clone)"));
            Assert.NotNull(GameObject.Find("RulePopup(Clone)/PauseButtons/ResumeButton"));
            // Ten seconds in pause cost no life, and resume restores the field and closes the
            // popup.
            World.Do("wait 10", "click ResumeButton");
            Assert.Equal((GameSystemManager.GameStatus.Play, 3), (Game.Status, Game.Life));
            Assert.NotNull(GameObject.Find("MoyashiPearent(Clone)"));
            Assert.Null(GameObject.Find("RulePopup(Clone)"));
        }
    }

    [Fact]
    public void WinShowsStarsAndIncentiveAndReturnPaysSavesAndReleases()
    {
        World.StartAtStageSelect();
        // Money is read before play, so the payout can be checked as a difference.
        int money = Data.UserMoney;
        Begin(1);
        PlayToEnd(win: true);
        Assert.Equal(GameSystemManager.Success.Yes, Game.success);
        World.Do("wait 3");
        // The star count equals the lives left at the win.
        int stars = Game.Life;
        Assert.Equal(stars, GameObject.Find("ResultPopup(Clone)/Score").transform.childCount);
        // The payout is 100 plus 20 per star, so a 2-star win shows +140.
        Assert.Equal("+" + (100 + 20 * stars), Text("Incentive/Money"));
        Assert.Equal((money + 100 + 20 * stars).ToString(), Text("TotalMoney/Money"));
        Assert.Contains("ClearStage 1", GoogleAnalyticsConnector.Events);

        World.Do("click Return");
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene" && !TransitionManager.Instance.isFading));
        Assert.Equal(stars, Data.UserStages.GetScore(1));
        Assert.Equal(money + 100 + 20 * stars, Data.UserParams.GetUserMoney(true));
        // failed_count counts results left, win or loss, so one won result already makes it 1.
        Assert.Equal(1, FailedCount);
        // The win releases stage 2 and nothing beyond it.
        Assert.Equal(1, Data.UserStages.CountDataBySentence("id=2"));
        Assert.Equal(0, Data.UserStages.CountDataBySentence("id=3"));
    }

    [Fact]
    public void LossKeepsTheBestScorePaysNoClearIncentiveAndRetries()
    {
        World.StartAtStageSelect();
        Begin(1);
        PlayToEnd(win: true);
        int stars = Game.Life;
        World.Do("wait 2");
        Retry();
        int money = Data.UserParams.GetUserMoney(true);
        PlayToEnd(win: false);
        World.Do("wait 2");
        // A loss shows no Incentive/Money label, so no clear payout is offered.
        Assert.Null(GameObject.Find("Incentive/Money"));
        World.Do("click Retry");
        Assert.True(World.RunUntil(() => Host.SceneName == "GamePlayScene" && GameObject.Find("StartButton") != null));
        // The best score stays at the earlier win's stars, and the loss adds no money.
        Assert.Equal(stars, Data.UserStages.GetScore(1));
        Assert.Equal(money, Data.UserParams.GetUserMoney(true));
        // Two results have been left by Retry, one won and one lost.
        Assert.Equal(2, FailedCount);
    }

    [Fact]
    public void ReleaseStopsAtTheFacilitysLastStage()
    {
        // With the param at 30, clearing stage 1 releases stages up to 20 (all 20 rows exist) but
        // none from 21 to 34.
        StartWithParam("release_satege_condition", 30);
        Begin(1);
        PlayToEnd(win: true);
        World.Do("wait 2", "click Return");
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene"));
        Assert.Equal(20, Data.UserStages.CountDataBySentence("id<=20"));
        Assert.Equal(0, Data.UserStages.CountDataBySentence("id>20 and id<=34"));
    }

    [Fact]
    public void EveryResultLeftByReturnOrRetryIsCountedAndAnInterstitialShowsEveryIntervalResults()
    {
        StartWithParam("interstitial_ad_interval", 2);
        int shown = AmoAdConnector.InterstitialCount;
        var seen = new System.Collections.Generic.List<int>();
        bool[] wins = { true, false, true };
        for (int play = 0; play < 3; play++)
        {
            if (play == 0) Begin(1);
            else Retry();
            PlayToEnd(wins[play]);
            World.Do("wait 2");
            // The count is cumulative from before the first play, and the existing comment below
            // gives the expected pattern.
            seen.Add(AmoAdConnector.InterstitialCount - shown);
        }
        // Result counts 0, 1, 2 at the starts, win or loss: shown at the 1st and 3rd result.
        Assert.Equal(new[] { 1, 1, 2 }, seen);
        // This Retry leaves the third result, raising the count to 3.
        Retry();
        Assert.Equal(3, FailedCount);
        // Returning through the pause menu mid-play leaves no result, so the count stays at 3.
        World.Do("click PauseButton", "click ReturnButton");
        Assert.True(World.RunUntil(() => Host.SceneName == "StageSelectScene"));
        Assert.Equal(3, FailedCount);
    }
}
