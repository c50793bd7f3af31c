using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the example does, on a prefs folder of its own, and runs the example's commands
/// while keeping what they print. A script's exception fails the test.
/// </summary>
public sealed class Play : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    readonly TextWriter console = Console.Out, consoleErrors = Console.Error;

    /// <summary>prefs: key and value pairs written to the prefs file before the start.</summary>
    public Play(string scene = "Menu", string launchNotification = null, params object[] prefs)
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("LAUNCH_NOTIFICATION_ID", launchNotification);
        File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), Enumerable.Range(0, prefs.Length / 2).Select(i =>
            prefs[2 * i] + "\t" + (prefs[2 * i + 1] is int ? "int" : prefs[2 * i + 1] is float ? "float" : "string")
            + "\t" + Convert.ToString(prefs[2 * i + 1], CultureInfo.InvariantCulture)));
        Console.SetOut(output);
        Console.SetError(errors);
        Boot(scene);
    }

    /// <summary>All that was printed so far.</summary>
    public string Output { get { return output.ToString(); } }

    /// <summary>Quits and starts the program again on the same prefs folder.</summary>
    public string Restart(string scene = "Menu")
    {
        Engine.ApplicationQuit();
        return Boot(scene);
    }

    string Boot(string scene)
    {
        int from = output.GetStringBuilder().Length;
        NotificationManager.isLoaded = false;
        GamePlayController.isOver = false;
        Host.Boot(scene);
        Host.PrintScreen();
        return output.ToString().Substring(from);
    }

    /// <summary>Runs the commands and returns what they printed, the screen after the last included.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Host.Execute(command);
        Host.PrintScreen();
        return output.ToString().Substring(from);
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    /// <summary>The names of the panels that are shown.</summary>
    public static string[] Shown(GameObject[] panels)
    {
        return panels.Where(p => p.GetComponent<CanvasGroup>().alpha == 1).Select(p => p.name).ToArray();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(consoleErrors);
        Directory.Delete(folder, true);
        Assert.DoesNotContain("Exception", errors.ToString());
    }
}
