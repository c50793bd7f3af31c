using System;
using UnityEngine;

/// <summary>
/// The example: starts the scene named by the first argument (Menu when none), then runs one command
/// a line from standard input and prints the screen after each (a line that can't be carried out
/// is reported on standard error); "quit" or the end of input quits.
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
            try
            {
                Host.Execute(line);
            }
            catch (IndexOutOfRangeException)
            {
                Console.Error.WriteLine("can't carry out \"" + line + "\": a word is missing");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("can't carry out \"" + line + "\": " + e.Message);
            }
            Host.PrintScreen();
        }
        Engine.ApplicationQuit();
    }
}
