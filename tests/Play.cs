// Plays the example's scenes through the engine stand-in's frame loop, as the example host does.
using System;
using System.IO;
using Assets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static StringWriter Output;

    // Starts a scene from the given save, with the printed output kept for the test.
    public static void Start(int level, int unlockLevel = 0, int trackNum = 0)
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("unlockLevel", unlockLevel);
        PlayerPrefs.SetInt("trackNum", trackNum);
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Start(level);
        Wait(0.02f);
    }

    public static void Wait(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
            Host.Frame();
    }

    public static void Tap(KeyCode key)
    {
        Host.Press(key);
        Wait(0.1f);
        Host.Release(key);
        Wait(0.1f);
    }

    // From the track's first frame to the green light.
    public static Game Race(int level)
    {
        Start(level);
        Tap(KeyCode.Space);
        Tap(KeyCode.Space);
        Wait(7.1f);
        return Game();
    }

    // Moves the car onto its next waypoints, one a frame.
    public static void Drive(Car car, int waypoints)
    {
        for (int i = 0; i < waypoints; i++)
        {
            car.rigidbody.position = ((Point)Assets.Game.paths.points[car.pcPathsMetCurLap]).position;
            Host.Frame();
        }
    }

    // One frame of a player's steering: UpArrow held, LeftArrow or RightArrow by the side the next
    // waypoint lies on, and DownArrow instead of UpArrow to slow for a sharp turn.
    public static void Steer(Car car)
    {
        var local = car.transform.InverseTransformPoint(((Point)Assets.Game.paths.points[car.pcPathsMetCurLap]).position);
        double angle = Math.Atan2(local.x, local.z) * 180 / Math.PI;
        bool sharp = Math.Abs(angle) > 40 && car.rigidbody.velocity.magnitude > 10;
        Hold(KeyCode.RightArrow, angle > 5);
        Hold(KeyCode.LeftArrow, angle < -5);
        Hold(KeyCode.DownArrow, sharp);
        Hold(KeyCode.UpArrow, !sharp);
        Host.Frame();
    }

    private static void Hold(KeyCode key, bool held)
    {
        if (held)
            Host.Press(key);
        else
            Host.Release(key);
    }

    // Puts the player's car one waypoint before the end of the last lap, and crosses the line.
    public static void Finish(Game game)
    {
        game.car.pCurLap = game.totalLaps;
        game.car.pcPathsMetCurLap = Assets.Game.paths.pFinishLinePathNum - 1;
        Drive(game.car, 1);
    }

    public static Game Game() => (Game)UnityEngine.Object.FindObjectOfType(typeof(Game));

    public static GameObject Find(string name) => GameObject.Find(name);

    public static string Text(string name) => ((TextMesh)Find(name).GetComponent(typeof(TextMesh))).text;

    public static bool Printed(string text) => Output.ToString().Contains(text);
}
