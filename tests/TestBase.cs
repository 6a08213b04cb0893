/*
 * Gives every test a fresh game. The constructor resets the engine and the static game flags,
 * captures console output into a buffer and boots the scenes with the graph from graph.json;
 * Dispose restores the console. Parallel test runs are turned off for the assembly because the
 * engine, Console.Out and these flags are static and shared between tests. The helpers drive the
 * game through simulated time, text commands and mouse presses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FBIntegration;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase : IDisposable
{
    /// <summary>
    /// The file is read once for the whole test run and shared by every test.
    /// </summary>
    protected static readonly string Graph = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "graph.json"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected TestBase()
    {
        Engine.Reset();
        FBManager.Instance.IsLoggedIn = false;
        GlobalData.isInPause = false;
        GlobalData.GamePassed = 0;
        TutorialCollider.gotHit = false;
        // Output is redirected before Boot, so lines printed during startup also appear in
        // Printed.
        Console.SetOut(output);
        Scenes.Boot(Graph, 7);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Printed => output.ToString();

    protected static int Balance => IStore.GetBalance("vc");

    protected static void Cmd(string line)
    {
        Program.Run(line);
    }

    /// <summary>
    /// A tutorialDone of 0 starts the tutorial, and playMode 1 selects WHACK. The prefs are written
    /// before any frames run.
    /// </summary>
    protected static PinManager Play(int playMode = 0, int tutorialDone = 1)
    {
        PlayerPrefs.SetInt("TUTORIAL_DONE", tutorialDone);
        PlayerPrefs.SetInt("MODE_SET", 1);
        PlayerPrefs.SetInt("PLAY_MODE", playMode);
        Engine.Run(0.1f);
        return PinManager.Instance;
    }

    protected static void Visit(string scene)
    {
        Engine.Run(0.1f);
        Cmd("FB LoadLevel " + scene);
        Engine.Run(0.1f);
    }

    // Takes one from the pool and sets it under the hammer (x = 2).
    protected static void Under(GameObject prefab, List<GameObject> pool, float y = 0.12f)
    {
        GameObject g = ObjectPool.Get.Object(prefab, PinManager.Instance.transform, pool);
        // The tests use 0.22 for stars, lives and power-ups and 0.094 for spikes.
        g.transform.position = new Vector3(2, y, 0);
        g.SetActive(true);
    }

    protected static void Tap()
    {
        Engine.PressMouse();
        // Running 0.04 s of frames after the press lets the hit and its effects happen before the
        // test asserts.
        Engine.Run(0.04f);
    }

    protected static void Login()
    {
        Engine.Run(0.1f);
        Cmd("FB FBLogin");
        Engine.Run(2f);
    }

    protected static string Board()
    {
        Transform board = FBUI.Instance.container.transform;
        // Every child row must carry a DataFB component. An empty container gives an empty string.
        return string.Join(",", Enumerable.Range(0, board.childCount).Select(i => board.GetChild(i).GetComponent<DataFB>()).Select(r => r.userName.text + "=" + r.scoreText.text));
    }
}
