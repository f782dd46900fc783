using System;
using UnityEngine;

public static class Program
{
    /// <summary>Starts the game with the scene "main", then reads commands, one a line, until the input ends.</summary>
    public static void Main()
    {
        MainScene.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Commands.Run(line);
    }
}
