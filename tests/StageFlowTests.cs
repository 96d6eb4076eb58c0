/*
 * Plays short stages through Stage.Play and checks reactions beyond single balls: the boss
 * refilling the field, the star bar, in-game tools and their billing, the success panel, the
 * tutorial stage and ScoreManager's counts. Stage.Rows holds 9 + 8 + 9 = 26 balls. Several tests
 * share the opening shot ShootBelow(p, 3, 2), which aims under the empty row 3 at column 2.
 */
using System.Linq;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

/// <summary>The boss, the star bar, the tools, the next stage, the tutorial and the score's bookkeeping.</summary>
public class StageFlowTests
{

    static int Balls { get { return Stage.Group.ballGroupTran.GetComponentsInChildren<FixedBall>().Length; } }

    [Fact]
    public void TheBossFillsItsPlaceWithNewBalls()
    {
        // The order JSON is edited to set boss and bosslv to 1. Twenty GetEmptyPos calls must
        // produce more than one distinct first product ball, and after 10 s the boss has stopped
        // and added balls.
        Player p = Stage.Play("r0 2 2 0 0 0 0 0 2 2\nr1 2 2 0 0 0 0 2 2 0\nr2 2 2 2 0 0 0 2 2 2\nr3 3 3 3 3 255 3 3 3 3", Stage.Order("1&2").Replace("\"boss\":0,\"bosslv\":0", "\"boss\":1,\"bosslv\":1"));
        Assert.NotNull(Object.FindObjectOfType(typeof(Boss)));
        Assert.True(Enumerable.Range(0, 20).Select(i => { GameLogic.instance.GetEmptyPos(1, 3); return GameLogic.instance.productBall[0]; }).Distinct().Count() > 1);
        int before = Balls;
        p.Wait(10);
        Assert.True(Stage.Group.isBossStop);
        Assert.True(Balls > before);
    }

    [Fact]
    public void TheStarBarFillsAndLightsTheStarsReached()
    {
        // With thresholds 5, 50 and 100, the opening shot scores 9 (see the score test). The bar
        // therefore reads 9 / 100 = 0.09 to three places, star 1 is lit and star 2 is not.
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&1").Replace("\"score1\":100,\"score2\":200,\"score3\":300", "\"score1\":5,\"score2\":50,\"score3\":100"));
        Stage.ShootBelow(p, 3, 2);
        StarBar bar = Object.FindObjectOfType(typeof(StarBar)) as StarBar;
        Assert.Equal(0.09f, bar.GetComponent<tk2dUIProgressBar>().Value, 3);
        Assert.True(bar.Rank1.Star.activeSelf);
        Assert.False(bar.Rank2.Star.activeSelf);
    }

    [Fact]
    public void TheArrowToolLoadsAnArrowThenCoolsDown()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&2&2"));
        // Three arrows are added, and UpdateFlyBomb refreshes the prop display before the tap.
        BallsBll.AddBombNum(3);
        ScoreManager.instance.UpdateFlyBomb();
        p.Tap("Sprite Prop 1");
        p.Wait(0.5f);
        Assert.NotNull(LaunchBallManager.instance.launchBall.GetComponent<WindBall>());
        // The arrow replaces the launch ball and the RED ball moves to next. One arrow is spent,
        // leaving 2, and OnUse is logged.
        Assert.Equal("RED", Board.Name(LaunchBallManager.instance.nextBall));
        Assert.Equal(2, BallsBll.GetUserTool(1).Numb);
        Assert.Equal("2", Host.Find<tk2dTextMesh>("Text Prop 1").text);
        Assert.Contains("OnUse 弓箭泡泡 1", TalkingDataGA.Calls);
        Stage.Shoot(p, new Vector3(5, -5));
        // A tap during the cooldown spends nothing and plays the CDRunning sound.
        p.Tap("Sprite Prop 1");
        Assert.Equal(2, BallsBll.GetUserTool(1).Numb);
        Assert.True(GameObject.Find("CDRunning").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheCounterWaveToolIsUsedOnlyWhileOneIsOwned()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&2&2"));
        // With none owned, the tap leaves the RED ball loaded. After one is added, the tap loads a
        // ShockWaveBall and the count drops to 0.
        p.Tap("Sprite Prop 2");
        Assert.Equal("RED", Board.Name(LaunchBallManager.instance.launchBall));
        BallsBll.AddWaveNum(1);
        p.Tap("Sprite Prop 2");
        p.Wait(0.5f);
        Assert.NotNull(LaunchBallManager.instance.launchBall.GetComponent<ShockWaveBall>());
        Assert.Equal(0, BallsBll.GetUserTool(2).Numb);
        Assert.Equal("0", Host.Find<tk2dTextMesh>("Text Prop 2").text);
    }

    [Fact]
    public void BuyingAToolInGameGoesToTheBillingWhichDeclines()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&2"));
        // The buy dialog pauses time. Declining billing with pay code 05 restores timeScale 1 and
        // leaves tool 1 at 0.
        p.Tap("Sprite Buy Button");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("弓箭泡泡", Host.Find<UILabel>("Title").text);
        p.Tap("Button Confirm");
        p.Wait(1);
        Assert.Contains("Buy YOUR_PAY_CODE_05 BuyCallBack", com.unity3d.player.UnityPlayer.Calls);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, BallsBll.GetUserTool(1).Numb);
    }

    [Fact]
    public void TheNextStageIsPlayedFromTheSuccessPanel()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2"));
        // Shooting the key ball and waiting 10 s brings up the success panel. Play saves CurrStage
        // 1 and reloads Game without the panel.
        Stage.Shoot(p, Stage.Group.GetRealPos(new VectorCoor(4, 2)), 10);
        p.Tap("Button Play");
        p.Wait(0.5f);
        BallsBll.GetUserInfo();
        Assert.Equal(1, UserInfo.CurrStage);
        Assert.Equal("Game", Engine.CurrentScene);
        Assert.Null(GameObject.Find("Panel(Success)"));
    }

    [Fact]
    public void TheTutorialStageWelcomesThenTeachesTheSwap()
    {
        // Bypasses Stage.Play: Store.Fresh, a no-op log, TestMode off and GuideMode on, so Game
        // opens level 0 with the guide.
        Store.Fresh();
        Engine.Log = s => { };
        Constants.TestMode = false;
        Constants.GuideMode = true;
        Player p = new Player();
        p.Start("Game");
        p.Wait(3.5f);
        Assert.Equal(0, Stage.Group.levelIndex);
        Assert.True(Constants.FromGuide);
        ToolsGuide guide = Stage.Group.Guide;
        Assert.True(guide.IsGuide);
        Assert.StartsWith("欢迎来到", guide.Content.text);
        // Two ClickArea taps go from the welcome to the swap hint and then end the guide, leaving
        // GREEN in the launcher. GuideMode is static, so it is cleared.
        p.Tap("ClickArea");
        Assert.Equal("点击可以更换备选泡泡与发射泡泡", guide.Content.text);
        p.Tap("ClickArea");
        Assert.False(guide.IsGuide);
        Assert.Equal("GREEN", Board.Name(LaunchBallManager.instance.launchBall));
        Constants.GuideMode = false;
    }

    [Fact]
    public void TheStageKeepsItsScoreAndShootDownShare()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&1"));
        Stage.ShootBelow(p, 3, 2);
        ScoreManager score = ScoreManager.instance;
        // The opening shot drops 3 balls for a score of 9. The shoot-down share is the integer 3 *
        // 100 / (26 + 1) = 300 / 27 = 11, and no fly bomb is pending.
        Assert.Equal(9, Code.EasyDecode(score.CurrentScore));
        Assert.Equal(3, score.shootDownBallCount);
        Assert.Equal(3 * 100 / (26 + 1), score.shootDownBallPercent);
        Assert.Equal(0, score.CurrentFlyBomb);
    }
}
