// What `show` prints of the board in the Game scene.
using UnityEngine;

public static class Board
{
    public static string Show()
    {
        return "";
    }
}
