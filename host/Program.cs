// The start: plays the part of the Unity player for the game's scripts. It loads the splash (LaunchScene) or
// the scene named on the command line, then reads typed commands, one a line, and runs the frames between them.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Player player = new Player();
        player.Start(args.Length > 0 ? args[0] : "LaunchScene");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            string reply = player.Command(line);
            if (reply.Length > 0) Console.Write(reply);
        }
        return 0;
    }
}
