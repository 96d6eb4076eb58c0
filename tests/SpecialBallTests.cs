/*
 * Shoots each special ball into a small fixed grid and checks what is left on the board, the score
 * and the counters. Shoot writes the level through Stage.Play with the given ball first in the
 * launcher order, followed by two of kind 2. It then clicks a board point and waits 3 s. Count and
 * Balls read the FixedBall children under the group transform. Field holds 9 + 8 + 9 + 8 = 34
 * balls, the baseline that the bomb and freeze tests compare with.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The launched special balls and the fixed special balls, each shot from the launcher.</summary>
public class SpecialBallTests
{
    /// <summary>
    /// Top is two rows of kind 2, with the last cell of r1 empty. Tests append one row that holds
    /// the special code in its fifth cell.
    /// </summary>
    const string Top = "r0 2 2 2 2 2 2 2 2 2\nr1 2 2 2 2 2 2 2 2 0\n";
    const string Field = Top + "r2 3 3 1 1 3 3 3 3 3\nr3 1 1 1 1 1 1 1 1 0";

    static Player Shoot(string grid, string launched, Vector3 at)
    {
        Player p = Stage.Play(grid, Stage.Order(launched + "&2&2"));
        Stage.Shoot(p, at, 3);
        return p;
    }

    static int Count(string kind)
    {
        // Board.Name gives the kind as a string, so kinds are counted by names such as RED or
        // TreasureBall.
        return Stage.Group.ballGroupTran.GetComponentsInChildren<FixedBall>().Count(b => Board.Name(b) == kind);
    }

    static int Balls { get { return Stage.Group.ballGroupTran.GetComponentsInChildren<FixedBall>().Length; } }

    [Fact]
    public void TheBombClearsTheRingsAroundWhereItStops()
    {
        Shoot(Field, "1003", new Vector3(8, -5));
        // The bomb must clear at least 6 balls, including row 2 column 5, and every ball that
        // vanished counts as shot down: 34 - Balls.
        Assert.True(Balls <= 34 - 6);
        Assert.Equal(".", Stage.At(2, 5));
        Assert.Equal(34 - Balls, ScoreManager.instance.shootDownBallCount);
    }

    [Fact]
    public void TheArrowPiercesItsWayToTheTop()
    {
        // The arrow empties column 6 from row 0 down to row 3 and leaves the launcher without a
        // WindBall.
        Shoot(Field, "1002", new Vector3(8, -5));
        Assert.Equal(".", Stage.At(0, 6));
        Assert.Equal(".", Stage.At(3, 6));
        Assert.Null(LaunchBallManager.instance.launchBall.GetComponent<WindBall>());
    }

    [Fact]
    public void TheBeamDestroysEveryBallOfTheColourItHits()
    {
        // Every RED ball goes, while all seven BLUE balls remain.
        Shoot(Field, "1004", new Vector3(8, -5));
        Assert.Equal(0, Count("RED"));
        Assert.Equal(7, Count("BLUE"));
    }

    [Fact]
    public void LightningDestroysTheRowsFromItsReachDown()
    {
        Player p = Stage.Play(Field, Stage.Order("1007&2"));
        // Buying effect 11 makes LightRow decode to 1 before the shot. The bottom row ends up
        // empty while the top-left cell stays GREEN.
        BallsBll.PurchaseEffect(11);
        Assert.Equal(1, Code.EasyDecode(Constants.LightRow));
        Stage.Shoot(p, new Vector3(8, -5), 3);
        Assert.Equal(0, Enumerable.Range(0, 9).Count(c => Stage.At(3, c) != "."));
        Assert.Equal("GREEN", Stage.At(0, 0));
    }

    [Fact]
    public void FreezeStopsTheFieldForTheFreezeTime()
    {
        // Freeze removes nothing, so the count stays 34, and the group switches to Freeze move
        // mode.
        Shoot(Field, "1006", new Vector3(8, -5));
        Assert.Equal(MoveMode.Freeze, Stage.Group.moveMode);
        Assert.True(Stage.Group.isSpecialMove);
        Assert.Equal(34, Balls);
    }

    [Fact]
    public void TheCounterWavePushesTheFieldUp()
    {
        Player p = Stage.Play(Field, Stage.Order("1009&2"));
        float y = Stage.Group.ballGroupTran.position.y;
        Stage.Shoot(p, new Vector3(8, -5), 3);
        // The field must rise by at least 5 times the decoded WaveLine, less one unit.
        Assert.True(Stage.Group.ballGroupTran.position.y >= y + 5 * Code.EasyDecode(Constants.WaveLine) - 1);
    }

    [Fact]
    public void TheDoubleBallMatchesAnyColourForDoubleScore()
    {
        Shoot(Field, "1005", new Vector3(8, -5));
        Assert.Equal(0, Count("RED"));
        Assert.Equal(0, Count("X"));
        // The score must reach at least 2 * 10 * 10 = 200.
        Assert.True(int.Parse(Host.Find<tk2dTextMesh>("Text Score").text) >= 2 * 10 * 10);
    }

    [Fact]
    public void TheMagicBallBreaksAWoodObstacle()
    {
        // From here on, each test puts one special code in row 2 and aims at world point (0, -5).
        Shoot(Top + "r2 3 3 3 3 200 3 3 3 3", "1008", new Vector3(0, -5));
        Assert.Equal(0, Count("WoodXBall"));
    }

    [Fact]
    public void AnEmptyBallPopsOnContact()
    {
        Shoot(Top + "r2 3 3 3 3 8 3 3 3 3", "1", new Vector3(0, -5));
        Assert.Equal(0, Count("Empty"));
    }

    [Fact]
    public void APearlCoinGivesFivePearls()
    {
        Shoot(Top + "r2 3 3 3 3 9 3 3 3 3", "1", new Vector3(0, -5));
        Assert.Equal(0, Count("CoinBall"));
        Assert.Equal("5", Host.Find<tk2dTextMesh>("Text Pearl").text);
    }

    [Fact]
    public void AFishGivesItsScore()
    {
        Shoot(Top + "r2 3 3 3 3 303 3 3 3 3", "1", new Vector3(0, -5));
        Assert.Equal(0, Count("AnimalBall"));
        // The animal ball's score must lie in 100..999 and the fish ball's in 500..999.
        Assert.InRange(int.Parse(Host.Find<tk2dTextMesh>("Text Score").text), 100, 999);
        Shoot(Top + "r2 3 3 3 3 44 3 3 3 3", "1", new Vector3(0, -5));
        Assert.Equal(0, Count("FishBall"));
        Assert.InRange(int.Parse(Host.Find<tk2dTextMesh>("Text Score").text), 500, 999);
    }

    [Fact]
    public void ATreasureOpensAndCounts()
    {
        Shoot(Top + "r2 3 3 3 3 401 3 3 3 3", "1", new Vector3(0, -5));
        Assert.Equal(0, Count("TreasureBall"));
        // Treasure is stored encoded and is read through Code.EasyDecode.
        Assert.Equal(1, Code.EasyDecode(ScoreManager.instance.Treasure));
    }

    [Fact]
    public void ADyeBallRecoloursItsNeighbours()
    {
        Shoot(Top + "r2 3 3 3 3 22 3 3 3 3", "1", new Vector3(0, -5));
        // The dye ball turns its row neighbours in columns 3 and 5 RED.
        Assert.Equal("RED", Stage.At(2, 3));
        Assert.Equal("RED", Stage.At(2, 5));
    }

    [Fact]
    public void ASplitBallFillsItsEmptyNeighbours()
    {
        Shoot(Top + "r2 3 3 3 3 30 3 3 3 3", "2", new Vector3(0, -5));
        Assert.True(Count("RED") >= 1);
    }

    [Fact]
    public void AVortexSwallowsTheShotAndPullsTheFieldDown()
    {
        Player p = Stage.Play(Top + "r2 3 3 3 3 50 3 3 3 3", Stage.Order("1&2"));
        float y = Stage.Group.ballGroupTran.position.y;
        Stage.Shoot(p, new Vector3(0, -5), 3);
        Assert.Equal(0, Count("RED"));
        // The vortex swallows the RED shot and moves the group down by at least 7 units.
        Assert.True(Stage.Group.ballGroupTran.position.y <= y - 7);
    }

    [Fact]
    public void WoodAndSkullStandAgainstACommonBall()
    {
        // Wood in column 4 and skull in column 5 both survive an ordinary shot, which stays on the
        // board as one RED.
        Shoot(Top + "r2 3 3 3 200 43 3 3 3 3", "1", new Vector3(0, -5));
        Assert.Equal(1, Count("WoodXBall"));
        Assert.Equal(1, Count("SkullBall"));
        Assert.Equal(1, Count("RED"));
    }
}
