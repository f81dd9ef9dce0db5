// The start: does the engine's part of loading the game. It registers scene 0 with the engine
// stand-in's player, builds it and runs the player on the commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Player.RegisterScene(0, Scene0.Build);
        Player.LoadScene(0);
        Player.Run(Console.In);
        // The game's socket threads are foreground threads; the player has quit, so the process ends.
        Environment.Exit(0);
    }
}
