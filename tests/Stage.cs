using System.IO;
using UnityEngine;

/// <summary>Plays the Game scene on a level file of the test's own, through the game's TestMode.</summary>
public static class Stage
{
    public const string Meta = "{\"score1\":100,\"score2\":200,\"score3\":300,\"total\":20,\"boss\":0,\"bosslv\":0,\"time\":60,\"order\":\"\"}";

    /// <summary>A board of three rows: two of green, and a row with two reds beside the key ball.</summary>
    public const string Rows = "r0 2 2 2 2 2 2 2 2 2\nr1 2 2 2 2 2 2 2 2 0\nr2 3 3 1 1 255 3 3 3 3";

    /// <summary>The level's JSON line with the launcher's order and more members.</summary>
    public static string Order(string order, string more = "")
    {
        return Meta.Replace("\"order\":\"\"", "\"order\":\"" + order + "\"" + more);
    }

    static string level;

    public static Player Play(string grid, string meta = Meta)
    {
        if (level != null) File.Delete(level);
        string file = level = Path.Combine(Path.GetTempPath(), "bubble-level-" + Path.GetRandomFileName() + ".txt");
        File.WriteAllText(file, grid + "\n" + meta);
        Player p = Host.Start("Game", () =>
        {
            Constants.TestMode = true;
            PlayerPrefs.SetString("LevelName", "5");
            PlayerPrefs.SetString("FilePath", file);
        });
        p.Wait(3.5f);
        return p;
    }

    public static BallGroupManager Group { get { return GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>(); } }
    public static GameManager Manager { get { return GameObject.Find("Game Manager").GetComponent<GameManager>(); } }

    /// <summary>The kind of ball at a cell, "." when it is empty.</summary>
    public static string At(int row, int col)
    {
        FixedBall b = Group.ballGroup[col, row];
        return b == null ? "." : Board.Name(b);
    }

    /// <summary>Clicks at a point of the board (world units), and lets the shot fly.</summary>
    public static void Shoot(Player p, Vector3 world, float wait = 1.5f)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        p.Click(s.x, s.y);
        p.Wait(wait);
    }

    /// <summary>Aims at the cell just below the given one.</summary>
    public static void ShootBelow(Player p, int row, int col, float wait = 1.5f)
    {
        Shoot(p, Group.GetRealPos(new VectorCoor(col, row)) + new Vector3(0, -4.6f, 0), wait);
    }
}
