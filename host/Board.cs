// What `show` prints of the Game scene: the board row by row, the launcher's balls and the field's height.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Board
{
    /// <summary>
    /// Checks the components in a fixed order: CommonBall gives its type's name, DyeBall and
    /// SplitBall give their colour after a "Dye-" or "Split-" prefix, and MoveBall gives its
    /// runtime class name, so a ball carrying several of these is named by the first match;
    /// anything else is named by its FixedBall's class.
    /// </summary>
    public static string Name(Component ball)
    {
        CommonBall common = ball.GetComponent<CommonBall>();
        if (common != null) return common.type.ToString();
        DyeBall dye = ball.GetComponent<DyeBall>();
        if (dye != null) return "Dye-" + dye.color;
        SplitBall split = ball.GetComponent<SplitBall>();
        if (split != null) return "Split-" + split.color;
        MoveBall move = ball.GetComponent<MoveBall>();
        return move != null ? move.GetType().Name : ball.GetComponent<FixedBall>().GetType().Name;
    }

    public static string Show()
    {
        GameObject cam = GameObject.Find("tk2dCamera");
        // The board manager is reached through the camera object found by name, so a scene without
        // that camera, manager or group transform prints nothing here.
        BallGroupManager group = cam == null ? null : cam.GetComponent<BallGroupManager>();
        if (group == null || group.ballGroupTran == null) return "";
        StringBuilder sb = new StringBuilder();
        FixedBall[] balls = group.ballGroupTran.GetComponentsInChildren<FixedBall>();
        // Balls are grouped by grid row and printed top key first; each row has nine cells, "."
        // where no ball sits, so a lone red common ball at x 2 prints ". . RED . . . . . .".
        foreach (var row in balls.GroupBy(b => b.position.y).OrderBy(r => r.Key))
        {
            string[] cells = Enumerable.Repeat(".", 9).ToArray();
            // A ball whose grid column falls outside 0..8 is left out of the row's cells.
            foreach (FixedBall b in row) if (b.position.x >= 0 && b.position.x < 9) cells[b.position.x] = Name(b);
            // The world height comes from the row's first ball only, printed with one decimal.
            float y = row.First().transform.position.y;
            sb.Append("row ").Append(row.Key).Append(" (y ").Append(y.ToString("F1")).Append("): ").Append(string.Join(" ", cells)).Append('\n');
        }
        LaunchBallManager launch = LaunchBallManager.instance;
        if (launch != null)
        {
            sb.Append("launcher: ").Append(launch.launchBall != null ? Name(launch.launchBall) : "-")
              .Append(launch.beReady ? " (ready)" : "").Append(", next: ").Append(launch.nextBall != null ? Name(launch.nextBall) : "-").Append('\n');
        }
        // The state line is added only when a GameManager exists in the scene.
        GameManager manager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
        if (manager != null) sb.Append("state: ").Append(manager.gameState).Append('\n');
        return sb.ToString();
    }
}
