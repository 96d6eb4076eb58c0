using System.IO;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh store from the new-player save, with the game's cached managers dropped.</summary>
public static class Store
{
    static string last;

    public static string Fresh()
    {
        if (last != null) File.Delete(last);
        string path = last = Path.Combine(Path.GetTempPath(), "bubble-test-" + Path.GetRandomFileName() + ".txt");
        PlayerPrefs.Open(path);
        ToolsManager.Instance = null;
        UserScoresManager.Instance = null;
        AchivementManager.Instance = null;
        BallsBll.GetUserInfo();
        return path;
    }

    /// <summary>Reads the save back from its file, as a new run of the game would.</summary>
    public static void Reload(string path)
    {
        PlayerPrefs.Open(path);
        ToolsManager.Instance = null;
        UserScoresManager.Instance = null;
        AchivementManager.Instance = null;
        UserInfo.Name = null;
        UserInfo.Pearl = -1;
        BallsBll.GetUserInfo();
    }
}
