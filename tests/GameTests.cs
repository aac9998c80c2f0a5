/*
 * Plays the example's scenes through one FrameLoop per test. Do runs a single action in one frame,
 * and Until runs frames until a condition holds or time runs out, then asserts it. The console is
 * captured, so sound lines and the loop's printed exceptions can be counted or ruled out. Outcomes
 * depend on seeding Random before a boss scene loads and on real-time windows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes: loads them, types button names, runs frames and reads the screen.
/// </summary>
public sealed class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own loop and captured
    /// output.
    /// </summary>
    readonly FrameLoop loop = new FrameLoop();
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Program.RegisterScenes();
        // Captures Debug.Log too, including the loop's exception lines and each played sound.
        Console.SetOut(output);
    }

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    static string Screen => Program.Screen();

    static Vector3 At(string path) => GameObject.Find(path).transform.position;

    /// <summary>
    /// Does one thing in a frame, as the engine would.
    /// </summary>
    bool Do(Func<bool> action)
    {
        // Run(() => true) stops after the first frame, so only the posted action and work queued
        // before it run. Anything the action posts waits for a later Run.
        bool result = false;
        loop.Post(() => result = action());
        loop.Run(() => true);
        return result;
    }

    void Load(int buildIndex) => Do(() => { SceneManager.LoadScene(buildIndex); return true; });

    bool Type(string name) => Do(() => Program.Type(name));

    void Until(Func<bool> condition, double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Stops on the condition or the timeout, whichever comes first. The assertion then
        // rechecks, so a timeout fails and shows the screen line.
        loop.Run(() => condition() || watch.Elapsed.TotalSeconds > seconds);
        Assert.True(condition(), $"not within {seconds} s: {Screen}");
    }

    /// <summary>
    /// A round is over when Shoot is on screen again, up to 4 s after the shot.
    /// </summary>
    void Rounds(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Assert.True(Type("Shoot"));
            Until(() => Screen.Contains("buttons: Shoot"), 4);
        }
    }

    [Fact]
    public void PlayLoadsTheFishBoss()
    {
        Load(0);
        Assert.True(Type("Play"));
        // LoadScene runs synchronously inside the click, so scene 1 is already active when Type
        // returns.
        Assert.Contains("scene 1 | buttons: Shoot |", Screen);
        Assert.Contains("boss model: fish |", Screen);
    }

    [Fact]
    public void CreditsTakeThePlaceOfTheMenuAndBackTurnsThem()
    {
        Load(0);
        Assert.True(Type("Credits"));
        // Equal rather than Contains, so this also proves the menu's buttons are hidden.
        Assert.Equal("scene 0 | Credits: a game of chickens, made by its team. | buttons: Back", Screen);
        Assert.True(Type("Back"));
        Assert.Equal("scene 0 | buttons: Play Credits Quit", Screen);
    }

    [Fact]
    public void QuitEndsTheFrameLoop()
    {
        Load(0);
        loop.Post(() => Program.Type("Quit"));
        Stopwatch watch = Stopwatch.StartNew();
        // Run returns true only when Application.Quit ended it. Running out the 5 s returns false.
        Assert.True(loop.Run(() => watch.Elapsed.TotalSeconds > 5));
    }

    [Fact]
    public void BossScenesStartWithCameraPistolBossAndHealthRows()
    {
        string[] models = { "fish", "muky", "final" };
        for (int scene = 1; scene <= 3; scene++)
        {
            Load(scene);
            Assert.Equal(At("/Player spawner"), Camera.main.transform.position);
            Assert.Equal(At("/Boss spawner"), At("/Boss pro"));
            Assert.Equal(At("/Player pistol grip"), At("/Pistol"));
            // Player icons sit at positive x and boss icons at negative x, 60 apart.
            Assert.Equal(new float[] { 180, 120, 60, -180, -120, -60 }, GameObject.Find("/Canvas").GetComponentsInChildren<UnityEngine.UI.RawImage>().Select(i => i.rectTransform.localPosition.x));
            Assert.Contains($"buttons: Shoot | StartPlayerImages: chicken chicken chicken | StartBossImages: chicken chicken chicken | boss model: {models[scene - 1]} |", Screen);
        }
    }

    [Fact]
    public void ShootRoundTradesHitsAndPlaysTheDamageTextures()
    {
        UnityEngine.Random.InitState(1); // rolls 2 and 1: the player hits, then the Fish hits
        Load(1);
        Transform mesh = GameObject.Find("/Boss pro/fish mesh").transform;
        Assert.True(Type("Shoot"));
        // The button is gone during the round, so the second click finds nothing, and the screen
        // shows an empty button list.
        Assert.False(Type("Shoot"));
        Assert.Equal(At("/Player flash point"), At("/Flash"));
        Assert.Contains("buttons:  | StartPlayerImages: chicken chicken chicken | StartBossImages: cooked chicken chicken | boss model: fish hurt 1 |", Screen);

        Stopwatch watch = Stopwatch.StartNew();
        Until(() => Screen.Contains("fish hurt 3"), 2);
        // A z scale of -1 is the mirrored frame of the flipped damage animation. The next Until
        // waits for it to end unmirrored, within 0.7 to 3 s.
        Assert.Equal(-1, mesh.localScale.z);
        Until(() => mesh.localScale.z == 1, 2);
        Assert.InRange(watch.Elapsed.TotalSeconds, 0.7, 3);
        Assert.Contains("boss model: fish hurt 4", Screen);
        Assert.Equal(At("/Boss pistol grip"), At("/Pistol"));

        Until(() => Screen.Contains("StartPlayerImages: chicken chicken cooked"), 3);
        Assert.Equal(At("/Boss flash point"), At("/Flash"));
        Assert.Equal(Vector3.one * 0.6f, GameObject.Find("/Flash").transform.localScale);
        // One flash sound for each shot: the player's and the Fish's.
        Assert.Equal(2, output.ToString().Split("♪ Flash plays its sound").Length - 1);
        Until(() => Screen.Contains("buttons: Shoot"), 1);
        Assert.Equal(At("/Player pistol grip"), At("/Pistol"));
    }

    [Fact]
    public void BeatingABossLoadsTheNextScene()
    {
        UnityEngine.Random.InitState(51); // the player hits three times
        Load(1);
        Rounds(2);
        Stopwatch watch = Stopwatch.StartNew();
        Assert.True(Type("Shoot"));
        Assert.Equal(new Vector3(-56, 341, 543), At("/Boss pro"));
        Until(() => Scene == 2, 2);
        string fresh = "StartPlayerImages: chicken chicken chicken | StartBossImages: chicken chicken chicken | boss model: muky";
        Assert.Contains(fresh, Screen);
        // Keeps running to 3 s to show that nothing left over from the old scene throws or changes
        // the new one.
        loop.Run(() => watch.Elapsed.TotalSeconds > 3);
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.Contains(fresh, Screen);
    }

    [Fact]
    public void LosingTiltsTheCameraThenLoadsTheLoseScene()
    {
        UnityEngine.Random.InitState(36); // the player misses three times; Muky hits three times
        Load(2);
        Rounds(2);
        Assert.True(Type("Shoot"));
        Until(() => GameObject.Find("/Canvas") == null, 3);

        Transform camera = Camera.main.transform;
        Quaternion start = camera.rotation;
        double[] tilt = new double[2]; // at 1 s and at the last frame, in degrees about the left axis
        Stopwatch watch = Stopwatch.StartNew();
        Until(() =>
        {
            if (Scene != 5)
            {
                // The turn relative to the start, about the left axis (-1, 0, 0), has x =
                // -sin(θ/2). For example, 60° gives x = -0.5, and 2·asin(0.5) = 60°. Slot 0 keeps
                // the last sample taken before 1 s.
                tilt[watch.Elapsed.TotalSeconds < 1 ? 0 : 1] = 2 * Math.Asin(-(Quaternion.Inverse(start) * camera.rotation).x) * 180 / Math.PI;
            }
            return Scene == 5;
        }, 4);
        Assert.InRange(watch.Elapsed.TotalSeconds, 1.5, 3);
        Assert.InRange(tilt[0], 0, 20);
        Assert.InRange(tilt[1], 60, 90);
        Assert.Contains("You lost", Screen);
    }

    [Fact]
    public void VictoryGoesBackToTheMenuAfterThreeSeconds()
    {
        Load(4);
        Stopwatch watch = Stopwatch.StartNew();
        Until(() => Scene == 0, 5);
        // The end scene waits about three seconds before loading the menu, with slack for frame
        // timing.
        Assert.InRange(watch.Elapsed.TotalSeconds, 2.9, 4.5);
    }
}
