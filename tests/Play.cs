// Drives the example's scenes with its own commands and reads what the game prints.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static StringWriter output;

    // Starts the game at the main menu, then runs the commands.
    public static void Begin(params string[] commands)
    {
        output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        Program.Start();
        Do(commands);
    }

    // Starts the game straight in a level, as its door would load it.
    public static void Level(int level, params string[] commands)
    {
        Begin();
        SceneManager.LoadScene(level);
        Do("wait 2");
        Do(commands);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    // Everything printed since Begin, or since the given game time.
    public static string Output(float since = 0) =>
        string.Join("\n", output.ToString().Split('\n').Where(l => !float.TryParse(l.Split(' ')[0], out float t) || t >= since - 1e-4f));

    public static int Count(string line, float since = 0) => Output(since).Split('\n').Count(l => l.TrimEnd().EndsWith(" " + line));

    public static GameObject Alex => GameObject.FindGameObjectWithTag("Player");

    public static GameObject Find(string tag) => GameObject.FindGameObjectWithTag(tag);

    // The object whose collider lies at a place of the level, or null.
    public static GameObject At(float x, float y) => Physics2D.OverlapCircle(new Vector2(x, y), 0.05f)?.gameObject;

    // Puts Alex at a place, at rest.
    public static void Put(float x, float y = 0.5f)
    {
        Alex.transform.position = new Vector3(x, y);
        Alex.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    // Two hits, enough to kill an animal, with Alex standing on it.
    public static void Kill(string tag)
    {
        Put(Find(tag).transform.position.x);
        Do("space", "wait 20");
        Put(Find(tag).transform.position.x);
        Do("space", "wait 2");
    }

    // Collects the four crystals of a level, the bear's once the bear is gone.
    public static void Crystals()
    {
        foreach (float x in new[] { 14f, 26f, 99f })
        {
            Put(x, 2.5f);
            Do("wait 2");
        }
        GameObject bear = Find("Enemy5");
        Kill("Enemy5");
        Do("wait 260");
        Put(bear.transform.position.x - 3);
        Do("wait 2");
        Put(bear.transform.position.x);
        Do("wait 2");
    }

    public static float Time => UnityEngine.Time.time;
}
