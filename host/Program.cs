// The start of the game: boots it as the Unity player would, then reads the player's commands from
// standard input, one a line; the end of input ends the run.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost.Boot();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            GameHost.Execute(line);
        }
        PlayerPrefs.Save();
        return 0;
    }
}
