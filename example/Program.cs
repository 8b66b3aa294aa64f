// Starts the game as the Unity player would, with the data folder from the setting
// PERSISTENT_DATA_PATH (default ./data), and reads the example's commands from standard input,
// one a line; the end of input quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var player = new Player(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "data");
        string line;
        while (!StandIn.HasQuit && (line = Console.ReadLine()) != null) player.Run(line);
        if (!StandIn.HasQuit) player.Run("quit");
    }
}
