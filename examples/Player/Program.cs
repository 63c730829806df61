using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part and no more. It builds the scene Unity would load (the title, or
/// the scene named by the first argument), runs frames at a fixed step and reads one typed command
/// a line until the input ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Install();
        Host.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
