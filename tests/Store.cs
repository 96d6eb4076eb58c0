using System.IO;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh store from the new-player save, with the game's cached managers dropped.</summary>
public static class Store
{
    public static string Fresh()
    {
        string path = Path.Combine(Path.GetTempPath(), "bubble-test-" + Path.GetRandomFileName() + ".txt");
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
