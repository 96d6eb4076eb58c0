/*
 * Drives the BallsBll calls for sign-in, achievements and stage rewards, the pass-goal controller,
 * and the editor tools for renaming level files, swapping fonts and filling chapter panels. Most
 * tests start from Store.Fresh so counts begin from the new-player save, which holds 10 pearls.
 * Each call that changes the save is followed by BallsBll.GetUserInfo before UserInfo is read,
 * because that call refreshes the static profile fields. Stage.Play builds a board from row
 * strings when a test needs balls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

/// <summary>The public calls that no screen of the game makes, and the editor's helpers.</summary>
public class CallsTests
{
    [Fact]
    public void TheServerSignInGivesPearlsOrTools()
    {
        Store.Fresh();
        // Reward type 0 adds 300 pearls to the starting 10, and type 2 adds 3 of tool 2.
        BallsBll.Sign(new List<Reward> { new Reward { typeid = 0, num = 300 }, new Reward { typeid = 2, num = 3 } });
        BallsBll.GetUserInfo();
        Assert.Equal(10 + 300, UserInfo.Pearl);
        Assert.Equal(3, BallsBll.GetUserTool(2).Numb);
    }

    [Fact]
    public void AchievementsAreReachedThenTheirAwardIsTakenOnce()
    {
        Store.Fresh();
        List<Achivement> all = BallsBll.GetAchivementList();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, all.Select(a => a.Type));
        Assert.All(all, a => Assert.Equal((int)AchState.CanUse, a.Status));
        // Ids 0 and 6 lie outside the five achievements and give state 2, while the unreached id 4
        // gives state 4.
        Assert.Equal(2, BallsBll.GetAward(0).State);
        Assert.Equal(2, BallsBll.GetAward(6).State);
        Assert.Equal(4, BallsBll.GetAward(4).State);

        // Type 4 with 20000 reaches achievement 4 only; for type 1, 3 falls short and 10 is
        // enough.
        List<Achivement> reached = BallsBll.CheckAchivement(4, 20000);
        Assert.Equal(4, reached.Single().Id);
        Assert.Empty(BallsBll.CheckAchivement(1, 3));
        Assert.Single(BallsBll.CheckAchivement(1, 10));
        AwardResult award = BallsBll.GetAward(4);
        // The first take succeeds with state 1 and 300 pearls, and a second take gives state 3.
        Assert.Equal(1, award.State);
        Assert.Equal(300, award.Numb);
        Assert.Equal(3, BallsBll.GetAward(4).State);
        BallsBll.GetUserInfo();
        Assert.Equal(10 + 300, UserInfo.Pearl);
        // Clearing the cached manager makes the list rebuild from the save, which shows the taken
        // award was stored as End.
        AchivementManager.Instance = null;
        Assert.Equal((int)AchState.End, BallsBll.GetAchivementList()[3].Status);
    }

    [Fact]
    public void ThreeStarsOnAStageReachTheStageAchievement()
    {
        Player p = Stage.Play("r0 2 2 2 2 2 2 2 2 2\nr1 3 3 1 1 255 3 3 3 3", Stage.Meta);
        BallsBll.UpdateStage(10);
        BallsBll.UpdateCurrStage(10);
        BallsBll.GetUserInfo();
        // The first check reports achievement 1 and the second reports nothing, so it is only
        // reached once.
        Assert.Equal(new[] { 1 }, BallsBll.CheckAchivements(3).Select(a => a.Id));
        Assert.Empty(BallsBll.CheckAchivements(3));
    }

    [Fact]
    public void StageRewardsShrinkWithWinsAndExtraRewardsDoubleTheFirst()
    {
        Player p = Stage.Play("r0 2 2 2 2 2 2 2 2 2\nr1 3 3 1 1 255 3 3 3 3", Stage.Meta);
        // Stage 1 starts at 135 pearls, and after two wins it drops to 67, half of 135 rounded
        // down.
        Assert.Equal(135, BallsBll.StageReward());
        BallsBll.UpdateScore(1, 1, 10, 0, true);
        BallsBll.UpdateScore(1, 1, 10, 0, true);
        Assert.Equal(67, BallsBll.StageReward());
        BallsBll.UpdateStage(2);
        BallsBll.UpdateCurrStage(3);
        // With stage 2 and current stage 3 the reward is 1.21 × 135, which is 163 after the cast.
        Assert.Equal((int)(Mathf.Pow(1.1f, 2) * 135), BallsBll.StageReward());
        int end, extra;
        // A score of 500 gives end = (2·2+10)·2·2 = 56 and no extra, while 900 halves end to 28
        // and gives an extra of the same 28.
        BallsBll.ExtraReward(3, 2, 500, out end, out extra);
        Assert.Equal((2 * 2 + 10) * 2 * 2, end);
        Assert.Equal(0, extra);
        BallsBll.ExtraReward(3, 2, 900, out end, out extra);
        Assert.Equal((2 * 2 + 10) * 2, end);
        Assert.Equal(end, extra);
    }

    [Fact]
    public void APassGoalFiresWhenItsCountIsReached()
    {
        int passed = 0;
        PassController.PassEvent = () => passed++;
        PassController.ReadyGo(new PassParam { type = PassType.CollectScore, count = 100 });
        // A null ball adds nothing toward a score goal, and 60 of 100 is not enough; the next 40
        // reaches it.
        PassController.CollectBall(null);
        PassController.AddScore(60);
        Assert.Equal(0, passed);
        PassController.AddScore(40);
        Assert.Equal(1, passed);

        Stage.Play("r0 44 1 1 1 1 1 1 1 255", Stage.Meta);
        FixedBall[] row = Stage.Group.ballGroupTran.GetComponentsInChildren<FixedBall>();
        PassController.ReadyGo(new PassParam { type = PassType.HitKeyBall, count = 1 });
        // Collecting only the red balls meets a HitKeyBall goal of one, and collecting the whole
        // row again fires it once more.
        PassController.CollectBalls(row.Where(b => Board.Name(b) == "RED").ToArray());
        Assert.Equal(1, passed);
        PassController.CollectBalls(row);
        Assert.Equal(2, passed);
        PassController.ReadyGo(new PassParam { type = PassType.CollectFishBall, count = 1 });
        // A fish-ball goal ignores score and fires only on the FishBall.
        PassController.AddScore(1000);
        PassController.CollectBall(row.First(b => b is FishBall));
        Assert.Equal(3, passed);
        // The handler is static, so it is cleared so that later tests do not count into this
        // closure.
        PassController.PassEvent = null;
    }

    [Fact]
    public void RenameAllShiftsTheNumberedLevelFiles()
    {
        Store.Fresh();
        // A random folder under dataPath keeps the files apart from any real level folder.
        string dir = Path.Combine(Application.dataPath, "Levels" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "1.txt"), "one");
        File.WriteAllText(Path.Combine(dir, "2.txt"), "two");
        File.WriteAllText(Path.Combine(dir, "note.txt"), "note");
        Rename rename = new GameObject("Rename").AddComponent<Rename>();
        // With start 10, file n.txt becomes (n+10).txt, so 1 goes to 11 and 2 to 12, while
        // note.txt keeps its name.
        rename.renameStr = new[] { new Rename.RenameStr { path = "/" + Path.GetFileName(dir), start = 10 } };
        Engine.Call(rename, "RenameAll", null, false);
        Assert.Equal("one", File.ReadAllText(Path.Combine(dir, "11.txt")));
        Assert.Equal("two", File.ReadAllText(Path.Combine(dir, "12.txt")));
        Assert.True(File.Exists(Path.Combine(dir, "note.txt")));
        Assert.False(File.Exists(Path.Combine(dir, "1.txt")));

        File.WriteAllText(Path.Combine(dir, "13.txt"), "three");
        File.WriteAllText(Path.Combine(dir, "14.txt"), "four");
        // With start 1, the four files 11–14 move up by one to 12–15, so "one" ends in 12.txt and
        // "four" in 15.txt.
        rename.renameStr[0].start = 1;
        Engine.Call(rename, "RenameAll", null, false);
        Assert.Equal("one", File.ReadAllText(Path.Combine(dir, "12.txt")));
        Assert.Equal("four", File.ReadAllText(Path.Combine(dir, "15.txt")));
    }

    /// <summary>A chapter panel of three level buttons, as the editor lays one out.</summary>
    static SelectLevelPanel Chapter()
    {
        // Each button gets a collider, a UIButton tweening itself, a UISprite used as its
        // background and a child named Point, which AutoAddLevelButtonsInEditor later picks up as
        // the path point.
        GameObject panel = new GameObject("Chapter");
        SelectLevelPanel chapter = panel.AddComponent<SelectLevelPanel>();
        chapter.content = new GameObject("Content");
        chapter.levelButtons = new LevelButton[3];
        for (int i = 1; i <= 3; i++)
        {
            GameObject b = new GameObject("Button " + i);
            b.transform.parent = panel.transform;
            b.AddComponent<BoxCollider>();
            b.AddComponent<UIButton>().tweenTarget = b;
            UISprite background = b.AddComponent<UISprite>();
            new GameObject("Point").transform.parent = b.transform;
            LevelButton lb = b.AddComponent<LevelButton>();
            lb.background = background;
            chapter.levelButtons[i - 1] = lb;
        }
        return chapter;
    }

    [Fact]
    public void AChapterButtonStartsItsStageThroughTheAdditiveLoader()
    {
        // The setup writes a 2-star result for stage 1 into the fresh save before the Select scene
        // starts.
        Player p = Host.Start("Select", () => { PlayerPrefs.SetInt("UserGuide", 1); BallsBll.UpdateScore(1, 2, 100, 0, true); BallsBll.UpdateStage(1); });
        SelectLevelPanel chapter = Chapter();
        chapter.startLevelIndex = 1;
        chapter.SetChapter();
        // The first button shows the 2 stars saved for stage 1, and the third button's collider is
        // off.
        Assert.Equal("2", chapter.levelButtons[0].background.spriteName);
        Assert.False(chapter.levelButtons[2].collider.enabled);
        p.Tap("Button 2");
        p.Run(3);
        Assert.Equal("Load", Engine.CurrentScene);
        // The chapter button goes through the Load scene and leaves "Game" as the scene for the
        // loader to pick.
        Assert.Equal("Game", PlayerPrefs.GetString("LoadingScene"));
        Assert.NotNull(GameObject.Find("Game Manager"));
        BallsBll.GetUserInfo();
        Assert.Equal(1, UserInfo.CurrStage);
    }

    [Fact]
    public void TheToolsSwapFontsAndWhitenDisabledButtonsAndTheChapterPanelFindsItsButtons()
    {
        Store.Fresh();
        Engine.Reset();
        Engine.Log = s => { };
        SelectLevelPanel chapter = Chapter();
        GameObject panel = chapter.gameObject;
        testTool tool = panel.AddComponent<testTool>();
        tool.source = new Font();
        tool.target = new Font();
        UILabel hidden = new GameObject("Hidden Label").AddComponent<UILabel>();
        hidden.transform.parent = panel.transform;
        // The label is inactive, which shows the font swap also reaches inactive children.
        hidden.trueTypeFont = tool.source;
        hidden.gameObject.SetActive(false);
        // The buttons are cleared so that AutoAddLevelButtonsInEditor has to find them again among
        // the panel's children.
        chapter.levelButtons = null;
        Engine.Call(tool, "SetLabelTrueTypeFont", null, false);
        Engine.Call(tool, "ModifyLevelButtonColor", null, false);
        Assert.Same(tool.target, hidden.trueTypeFont);
        Assert.All(panel.GetComponentsInChildren<UIButton>(), b => Assert.Equal(Color.white, b.disabledColor));
        Engine.Call(chapter, "AutoAddLevelButtonsInEditor", null, false);
        Assert.Equal("Button 2", chapter.levelButtons[1].name);
        Assert.Equal("Point", chapter.levelButtons[1].pathPoint.name);
    }

    [Fact]
    public void ProfilerKeysSwitchTheProfilerLog()
    {
        Player p = Host.Start("Menu");
        new GameObject("Profiler").AddComponent<ProfilerTest>();
        p.Command("key F1");
        Assert.True(Profiler.enabled);
        Assert.Equal("mylog.log", Profiler.logFile);
        p.Command("key F4");
        Assert.Contains("[warning] -------------- Sample", Host.Logs);
        p.Command("key F2");
        Assert.False(Profiler.enabled);
        // The profiler object is still found after the scene changes.
        Application.LoadLevel("Select");
        p.Run(2);
        Assert.Equal("Select", Engine.CurrentScene);
        Assert.NotNull(GameObject.Find("ProfilerTest"));
    }
}
