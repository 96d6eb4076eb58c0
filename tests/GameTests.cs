/*
 * Plays the Game scene from the current stage's level file or from row strings given through
 * Stage.Play, then shoots, waits and taps to check the board, score, pause, fail, revive, win and
 * restart. Stage.At reads a ball's name at a row and column and gives "." for an empty cell.
 * Stage.Order gives the launch-ball order, and the Sinking suffix speeds the field up so a stage
 * reaches the death line within the waits.
 */
using System.Linq;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void TheCurrentStagesLevelFileBuildsTheBoard()
    {
        Player p = Host.Start("Game");
        Assert.Equal("Game", Engine.CurrentScene);
        BallGroupManager group = Stage.Group;
        Assert.Equal(1, group.levelIndex);
        Assert.Equal(3, group.LauchBallTypes.Count);
        Assert.NotNull(GameObject.Find("Ball_0_0"));
        // The level file places the key ball at row 7, column 4.
        Assert.Equal("KEY", Stage.At(7, 4));
        Assert.Equal("1", Host.Find<tk2dTextMesh>("Text Level").text);
        Assert.Empty(Engine.Errors);

        // This reloads the same rows with launch order 2&2 and with the "time":60 entry removed,
        // which moves the key ball to row 2.
        Stage.Play(Stage.Rows, Stage.Order("2&2").Replace("\"time\":60,", ""));
        Assert.Equal("KEY", Stage.At(2, 4));
        Assert.NotNull(LaunchBallManager.instance.launchBall);
    }

    [Fact]
    public void ReadyGoStartsTheStageThenTheFieldMoves()
    {
        Player p = Host.Start("Game");
        Assert.NotEqual(GameState.START, Stage.Manager.gameState);
        Assert.NotNull(GameObject.Find("Sprite Ready"));
        // The Ready sprite lasts about three seconds before play starts, and the field only begins
        // moving some seconds after that.
        p.Wait(3.3f);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
        Assert.Null(GameObject.Find("Sprite Ready"));
        Assert.False(Stage.Group.isBallGroupMove);
        p.Wait(12);
        Assert.True(Stage.Group.isBallGroupMove);
    }

    [Fact]
    public void AShotFliesToThePointAndReboundsFromTheWall()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2"));
        Stage.Shoot(p, new Vector3(-22f, -15f), 0.2f);
        Assert.True(GameObject.Find("Reflect").GetComponent<AudioSource>().isPlaying);
        p.Wait(1.5f);
        Assert.Equal("GREEN", Stage.At(3, 1));
        Assert.True(LaunchBallManager.instance.beReady);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
    }

    [Fact]
    public void ThreeOfOneColourPopAndScore()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&1"));
        // Three balls of one colour pop, and the score label shows 9.
        Stage.ShootBelow(p, 3, 2);
        Assert.Equal(".", Stage.At(2, 2));
        Assert.Equal(".", Stage.At(2, 3));
        Assert.Equal("9", Host.Find<tk2dTextMesh>("Text Score").text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BallsLeftHangingFall()
    {
        // The colour-3 ball in row 2 hangs only from the two colour-1 balls in row 1, so popping
        // those along with the shot drops it, and its Ball_2_4 object is removed.
        Player p = Stage.Play("r0 2 2 2 2 2 2 2 2 2\nr1 0 0 0 1 1 0 0 0 0\nr2 0 0 0 0 3 0 0 0 0", Stage.Order("1&1"));
        Stage.Shoot(p, Stage.Group.GetRealPos(new VectorCoor(3, 2)), 2.5f);
        Assert.Equal(".", Stage.At(1, 3));
        Assert.Equal(".", Stage.At(2, 4));
        Assert.Null(GameObject.Find("Ball_2_4"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// This is appended to the stage metadata so the field sinks fast enough to reach the danger
    /// line within 20 seconds and fail within 30.
    /// </summary>
    const string Sinking = ",\"speed\":6";

    [Fact]
    public void TheFieldSinksPastTheDangerLineToTheDeathLine()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2", Sinking));
        float top = Stage.Group.ballGroupTran.position.y;
        p.Wait(20);
        Assert.True(Stage.Group.ballGroupTran.position.y < top - 10);
        Assert.NotNull(GameObject.Find("Sprite Danger"));
        Assert.True(Stage.Manager.isDanger);
        p.Wait(10);
        Assert.Equal(GameState.FAIL, Stage.Manager.gameState);
    }

    [Fact]
    public void TheNextBallWaitsAndSwapsWithTheLaunchBall()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("1&3&2"));
        LaunchBallManager launch = LaunchBallManager.instance;
        // The order 1&3&2 gives RED, then BLUE, then GREEN.
        Assert.Equal("RED", Board.Name(launch.launchBall));
        Assert.Equal("BLUE", Board.Name(launch.nextBall));
        p.Tap("Sprite Change Ball");
        Assert.Equal("BLUE", Board.Name(launch.launchBall));
        Assert.Equal("RED", Board.Name(launch.nextBall));
        Stage.Shoot(p, new Vector3(20f, 0f));
        // After the swap and one shot, the waiting RED ball becomes the launch ball and GREEN
        // comes up next.
        Assert.Equal("RED", Board.Name(launch.launchBall));
        Assert.Equal("GREEN", Board.Name(launch.nextBall));
        Assert.True(launch.beReady);
    }

    [Fact]
    public void PauseByEscapeAndResumeByThePlayButton()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2"));
        p.Command("key Escape");
        Assert.Equal(GameState.PAUSE, Stage.Manager.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Panel(Pause)"));
        Assert.False(GameObject.Find("Button Pause").GetComponent<Collider>().enabled);
        p.Tap("Button Play");
        p.Wait(0.5f);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Stage.Manager.isGameFinish);
        p.Command("key Escape");
        // A second Escape while paused also disables the pause, prop and buy buttons.
        Assert.All(new[] { "Button Pause", "Sprite Prop 1", "Sprite Buy Button" }, n => Assert.False(GameObject.Find(n).GetComponent<Collider>().enabled));
    }

    [Fact]
    public void AFailedStageIsRevivedWithAnOwnedReviveTool()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2", Sinking));
        // One revive tool, tool 8, is bought up front and is used up when the player confirms.
        BallsBll.PurchaseEffect(2);
        p.Wait(30);
        Assert.Equal("是否使用复活药水", Host.Find<UILabel>("Content").text);
        p.Tap("Button Confirm");
        p.Wait(3);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
        Assert.True(Stage.Group.ballGroupTran.position.y > 0);
        Assert.Equal(0, BallsBll.GetUserTool(8).Numb);
    }

    [Fact]
    public void WithoutAReviveToolTheOfferIsDeclinedAndTheStageIsLost()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2", Sinking));
        // Host.Start left the payment stub unpaid, so confirming the purchase ends in the fail
        // panel.
        MMPay.GetInstance().SetCallBackName("Game Manager");
        p.Wait(30);
        Assert.Equal("增强复活", Host.Find<UILabel>("Title").text);
        p.Tap("Button Confirm");
        p.Wait(3);
        Assert.Contains("Buy YOUR_PAY_CODE_08 GameRevife", com.unity3d.player.UnityPlayer.Calls);
        Assert.NotNull(GameObject.Find("Panel(Fail)"));
        Assert.Equal("1", Host.Find<UILabel>("Label Stage").text);
    }

    [Fact]
    public void HittingTheKeyBallWinsTheStageAndSavesTheRecord()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2"));
        // Hitting the key ball wins at once and counts 25 balls shot down.
        Stage.Shoot(p, Stage.Group.GetRealPos(new VectorCoor(4, 2)), 10);
        Assert.Equal(GameState.SUCCESS, Stage.Manager.gameState);
        Assert.Equal(25, ScoreManager.instance.shootDownBallCount);
        Assert.NotNull(GameObject.Find("Panel(Success)"));
        Assert.True(GameObject.Find("Star3").activeInHierarchy);
        UserScore record = BallsBll.GetStageInfo()[0];
        Assert.True(record.HighScores > 0);
        Assert.Equal(record.HighScores.ToString(), Host.Find<UILabel>("Label Score").text);
        Assert.Equal(1, record.WinNum);
        BallsBll.GetUserInfo();
        Assert.Equal(1, UserInfo.Stage);
    }

    [Fact]
    public void RestartCostsOneEnergyAndReloadsTheStage()
    {
        Player p = Stage.Play(Stage.Rows, Stage.Order("2&2"));
        p.Command("key Escape");
        p.Tap("Button Restart");
        p.Wait(0.5f);
        BallsBll.GetUserInfo();
        // The new save's 5 energy drops to 4.
        Assert.Equal(4, UserInfo.Energy);
        Assert.Equal("Game", Engine.CurrentScene);
    }
}
