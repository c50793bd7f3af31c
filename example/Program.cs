using System;
using UnityEngine;

/// <summary>
/// The example: starts the scene named by the first argument (Menu when none), then runs one command
/// a line from standard input and prints the screen after each; "quit" or the end of input quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot(args.Length > 0 ? args[0] : "Menu");
        Host.PrintScreen();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Host.Execute(line);
            Host.PrintScreen();
        }
        Engine.ApplicationQuit();
    }
}
