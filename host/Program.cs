// The start: plays the part of the Unity player for the game's scripts.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("bubble host");
        return 0;
    }
}
