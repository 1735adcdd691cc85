// Plays the game through the host's commands, as a player would, in a fresh saved-data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static StringWriter output;

    /// <summary>Starts the game anew (Splash, then Home after the first wait) and runs the commands.</summary>
    public static string Start(params string[] commands)
    {
        var folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(folder, "Data"));
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Engine.Out = output = new StringWriter();
        Host.Start();
        return Do(commands);
    }

    /// <summary>Runs more commands in the same game; returns what they printed. A frame that threw fails the test.</summary>
    public static string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var c in commands) Host.Execute(c);
        Assert.Equal(0, Engine.Errors);
        return output.ToString();
    }
}
