using System.Linq;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

public class GameTests
{
    const string Rows = "r0 2 2 2 2 2 2 2 2 2\nr1 2 2 2 2 2 2 2 2 0\nr2 3 3 1 1 255 3 3 3 3";

    static string Order(string order, string extra = "")
    {
        return Stage.Meta.Replace("\"order\":\"\"", "\"order\":\"" + order + "\"" + extra);
    }

    [Fact]
    public void J24_TheCurrentStagesLevelFileBuildsTheBoard()
    {
        Player p = Host.Start("Game");
        Assert.Equal("Game", Engine.CurrentScene);
        BallGroupManager group = Stage.Group;
        Assert.Equal(1, group.levelIndex);
        Assert.Equal(3, group.LauchBallTypes.Count);
        Assert.NotNull(GameObject.Find("Ball_0_0"));
        Assert.Equal("KEY", Stage.At(7, 4));
        Assert.Equal("1", Host.Find<tk2dTextMesh>("Text Level").text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J25_ReadyGoStartsTheStageThenTheFieldMoves()
    {
        Player p = Host.Start("Game");
        Assert.NotEqual(GameState.START, Stage.Manager.gameState);
        Assert.NotNull(GameObject.Find("Sprite Ready"));
        p.Wait(3.3f);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
        Assert.Null(GameObject.Find("Sprite Ready"));
        Assert.False(Stage.Group.isBallGroupMove);
        p.Wait(12);
        Assert.True(Stage.Group.isBallGroupMove);
    }

    [Fact]
    public void J26_AShotFliesToThePointAndReboundsFromTheWall()
    {
        Player p = Stage.Play(Rows, Order("2&2"));
        Stage.Shoot(p, new Vector3(-22f, -15f), 0.2f);
        Assert.True(GameObject.Find("Reflect").GetComponent<AudioSource>().isPlaying);
        p.Wait(1.5f);
        Assert.Equal("GREEN", Stage.At(3, 1));
        Assert.True(LaunchBallManager.instance.beReady);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
    }

    [Fact]
    public void J27_ThreeOfOneColourPopAndScore()
    {
        Player p = Stage.Play(Rows, Order("1&1"));
        Stage.ShootBelow(p, 3, 2);
        Assert.Equal(".", Stage.At(2, 2));
        Assert.Equal(".", Stage.At(2, 3));
        Assert.Equal("9", Host.Find<tk2dTextMesh>("Text Score").text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J28_BallsLeftHangingFall()
    {
        Player p = Stage.Play("r0 2 2 2 2 2 2 2 2 2\nr1 0 0 0 1 1 0 0 0 0\nr2 0 0 0 0 3 0 0 0 0", Order("1&1"));
        Stage.Shoot(p, Stage.Group.GetRealPos(new VectorCoor(3, 2)), 2.5f);
        Assert.Equal(".", Stage.At(1, 3));
        Assert.Equal(".", Stage.At(2, 4));
        Assert.Null(GameObject.Find("Ball_2_4"));
        Assert.Empty(Engine.Errors);
    }
}
