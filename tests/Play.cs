// Drives the example's scenes with its own commands and reads what the game prints.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // Starts the game at the main menu, runs the commands and returns every line printed.
    public static string Run(params string[] commands)
    {
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Start();
            foreach (string command in commands)
            {
                Program.Command(command);
            }
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    public static GameObject Alex => GameObject.FindGameObjectWithTag("Player");

    public static int Count(string output, string line) => output.Split('\n').Count(l => l.TrimEnd().EndsWith(" " + line));
}
