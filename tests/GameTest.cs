/*
 * Base for xUnit tests that drive the game through Host as a player would. Each constructor resets
 * stored prefs and language, restarts the host and drops its startup log. Helpers then run
 * commands that must succeed, find objects by name or label, and read on-screen text. Tests run
 * one at a time because Host and the scene are shared static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh (PlayerPrefs cleared, English, MainScene loaded) and drives it
/// with the player's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        LanguageChangeManager.CurrentLanguage = LanguageEnum.English;
        LevelPersistent.OpenLevelSelect = false;
        Host.Start();
        // Discards the startup log, so a test's first TakeLog sees only what the test caused.
        Host.TakeLog();
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene takes effect at frame end, so 0.1 s of frames (six at 1/60 s) lets the new
        // scene build and start.
        Host.Wait(0.1f);
    }

    protected static void Do(params string[] commands)
    {
        // Execute returns null on success, so any error text fails the test and shows the message.
        foreach (var command in commands) Assert.Null(Host.Execute(command));
    }

    protected static T Get<T>(string name) where T : Component
    {
        var found = Host.Find(name);
        Assert.True(found != null, name + " is not on screen");
        return found.GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static bool Shown(string name)
    {
        return Host.Find(name) != null;
    }

    protected static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    /// <summary>Places units of the entry at the ground points (x, z pairs).</summary>
    protected static void Place(string entry, params float[] points)
    {
        Do("click " + entry);
        // Points are read as x, z pairs, and each Tap may sleep to keep taps about 310 ms apart.
        for (var i = 0; i < points.Length; i += 2) Assert.Null(Host.Tap(points[i], points[i + 1]));
    }
}
