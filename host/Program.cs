// The start: plays the Unity player's part. It registers a builder for each scene the game switches
// to, loads the first scene, 00_Launcher, and runs frames while it reads commands from standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register(Array.IndexOf(args, "--test-mode") >= 0 || Environment.GetEnvironmentVariable("GAME_TEST_MODE") == "1");
        SceneManager.LoadScene("00_Launcher");
        Player.Step();
        Commands.Run(Console.In, Console.Out);
        if (!Player.HasQuit) Player.Quit();
        return 0;
    }
}
