/*
 * Base class for the scene tests. Each instance redirects console output, resets the time scale,
 * prefs, random seed and input axes, and records logged exceptions until Dispose asserts there
 * were none. Parallel runs are turned off because all of this is process-wide state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test loads a scene of the example host and plays it with the host's typed commands; an exception
// that the engine's console logs fails the test.
public abstract class Play : IDisposable
{
    /// <summary>
    /// Static, so scene registration runs once per process rather than once per test.
    /// </summary>
    static bool registered;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    readonly List<string> exceptions = new List<string>();

    protected Play()
    {
        Console.SetOut(output);
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        Time.timeScale = 1;
        // Prefs go to a fixed temp file that is wiped, so no test sees another's saves or flags.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tests-prefs");
        PlayerPrefs.DeleteAll();
        // A fixed seed makes the engine's random values repeat from run to run.
        UnityEngine.Random.InitState(7);
        foreach (string axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" })
            CrossPlatformInputManager.SetAxis(axis, 0);
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
            exceptions.Add(condition);
    }

    protected void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame runs the new scene's startup before the test looks at it.
        Engine.Frame();
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Execute(line);
    }

    // What the console printed so far.
    protected string Output
    {
        get
        {
            // Flushing first makes pending log lines reach the captured writer.
            Debug.Flush();
            return output.ToString();
        }
    }

    protected static T Find<T>(string name) where T : Component
    {
        // Throws NullReferenceException when no active object has that name.
        return GameObject.Find(name).GetComponent<T>();
    }

    public void Dispose()
    {
        // Unhooks the log and restores the console before asserting, so a failing assert still
        // leaves both put back.
        Application.logMessageReceived -= OnLog;
        Console.SetOut(stdout);
        Assert.Empty(exceptions);
    }
}
