// The start: does the Unity player's part. It registers the scene builders, loads the boot scene and runs the
// engine stand-in's frame loop with the commands typed on standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Boot);
        Engine.RunCommands(Console.In, Console.Out);
    }
}
