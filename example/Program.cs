// The start: reads the player's commands from standard input, one a line; exits 1 if any frame threw.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Host.Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Engine.Log("> " + line);
            Host.Execute(line);
        }
        return Engine.Errors > 0 ? 1 : 0;
    }
}
