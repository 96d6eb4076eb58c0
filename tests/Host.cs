/*
 * Resets the save and the static game flags, runs an optional setup, then starts a player on a
 * scene while collecting log lines; Find looks up a component by object name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Starts the host's player on a fresh store and keeps what the game logs.</summary>
public static class Host
{
    public static readonly List<string> Logs = new List<string>();

    public static Player Start(string scene, System.Action setup = null)
    {
        Store.Fresh();
        Constants.TestMode = false;
        Constants.GuideMode = false;
        Constants.FromGuide = false;
        com.unity3d.player.UnityPlayer.paid = false;
        // Setup runs after the fresh store and flag resets, so what it writes to the save is in
        // place before the scene starts.
        if (setup != null) setup();
        Logs.Clear();
        Engine.Log = s => Logs.Add(s);
        Player player = new Player();
        player.Start(scene);
        return player;
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }
}
