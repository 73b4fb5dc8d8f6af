using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the editor's and the player's part: loads MainScene, runs frames and carries out the
/// player's commands (click, type, tap, wait, quit).
/// </summary>
public static class Host
{
    public const float FrameTime = 1 / 60f;

    private static readonly List<string> Log = new List<string>();
    private static readonly Dictionary<Text, string> Shown = new Dictionary<Text, string>();
    private static DateTime _lastTap = DateTime.MinValue;
    private static string _sceneName;
    private static bool _hooked;

    public static bool Quitting { get; private set; }

    /// <summary>Starts afresh (every object and prefab forgotten) and loads MainScene.</summary>
    public static void Start()
    {
        if (!_hooked)
        {
            _hooked = true;
            SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
            Application.quitting += () => Quitting = true;
            Application.logMessageReceived += (text, stack, type) => Log.Add(text);
        }
        Engine.Reset();
        Scenes.ClearPrefabs();
        Quitting = false;
        Shown.Clear();
        SceneManager.LoadScene(Consts.Scenes.MainScene);
        Wait(0.1f);
    }

    public static void Wait(float seconds)
    {
        for (var time = 0f; time < seconds - 1e-4f && !Quitting; time += FrameTime) Engine.RunFrame(FrameTime);
    }

    /// <summary>
    /// Carries out one command line, then one more frame so that what it started (a new scene's
    /// Starts) shows; returns what went wrong, with nothing changed, or null.
    /// </summary>
    public static string Execute(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        var error = Run(words);
        if (error == null && !Quitting) Engine.RunFrame(FrameTime);
        return error;
    }

    private static string Run(string[] words)
    {
        var argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                return Click(argument);
            case "type":
                var parts = argument.Split(new[] { ' ' }, 2);
                return Type(parts[0], parts.Length > 1 ? parts[1] : "");
            case "tap":
                var xz = argument.Split(' ');
                if (xz.Length != 2 || !float.TryParse(xz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                    || !float.TryParse(xz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var z))
                    return "Usage: tap X Z";
                return Tap(x, z);
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) return "Usage: wait SECONDS";
                Wait(seconds);
                return null;
            case "quit":
                Quitting = true;
                return null;
            default:
                return "Commands: click NAME, type NAME TEXT, tap X Z, wait SECONDS, quit";
        }
    }

    /// <summary>An active object named so, or else the clickable one whose label reads so (e.g. a level button's number).</summary>
    public static GameObject Find(string name)
    {
        var all = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
        return all.FirstOrDefault(g => g.name == name)
               ?? all.FirstOrDefault(g => g.GetComponent<IEventSystemHandler>() != null && g.GetComponentInChildren<Text>() != null
                                          && g.GetComponentInChildren<Text>().text == name);
    }

    /// <summary>A pointer press, release and click on the object, in the next frame's event-system turn.</summary>
    public static string Click(string name)
    {
        var target = Find(name);
        if (target == null) return "No active object '" + name + "' on screen.";
        var button = target.GetComponent<Button>();
        if (button != null && !button.interactable) return "'" + name + "' can't be clicked now.";
        var data = new PointerEventData(EventSystem.current)
        {
            position = target.transform.position, pressPosition = target.transform.position, pointerPress = target
        };
        Engine.RunFrame(FrameTime, () =>
        {
            target.GetComponents<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(data));
            target.GetComponents<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(data));
            target.GetComponents<IPointerClickHandler>().ToList().ForEach(h => h.OnPointerClick(data));
        });
        return null;
    }

    public static string Type(string name, string text)
    {
        var field = Find(name)?.GetComponent<InputField>();
        if (field == null) return "No input field '" + name + "' on screen.";
        Engine.RunFrame(FrameTime, () => field.text = text);
        return null;
    }

    /// <summary>
    /// Holds the mouse button for one frame over the ground point (x, 0, z), the pointer not over
    /// the UI. A hand can't tap faster than InputManager takes taps (300 ms), so it waits that long.
    /// </summary>
    public static string Tap(float x, float z)
    {
        var camera = Camera.main;
        if (camera == null) return "There is no camera in this scene.";
        var wait = _lastTap.AddMilliseconds(310) - DateTime.Now;
        if (wait > TimeSpan.Zero) Thread.Sleep(wait);
        Input.mousePosition = camera.WorldToScreenPoint(new Vector3(x, 0, z));
        if (EventSystem.current) EventSystem.current.pointerOverGameObject = false;
        Input.SetButton("Fire1", true);
        Engine.RunFrame(FrameTime);
        Input.SetButton("Fire1", false);
        _lastTap = DateTime.Now;
        return null;
    }

    /// <summary>The log since last asked (a line repeated N times is given once, with ×N).</summary>
    public static List<string> TakeLog()
    {
        var lines = Log.GroupBy(l => l).Select(g => g.Count() > 1 ? g.Key + " (×" + g.Count() + ")" : g.Key).ToList();
        Log.Clear();
        return lines;
    }

    /// <summary>The texts on screen that are new or changed since last asked, as "object: text", and those gone.</summary>
    public static List<string> TakeScreenChanges()
    {
        var lines = new List<string>();
        var scene = SceneManager.GetActiveScene().name;
        if (scene != _sceneName)
        {
            _sceneName = scene;
            Shown.Clear();
            lines.Add("== " + scene + " ==");
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (Shown.TryGetValue(text, out var old) && old == text.text) continue;
            Shown[text] = text.text;
            if (!string.IsNullOrEmpty(text.text)) lines.Add(text.name + ": " + text.text);
        }
        foreach (var gone in Shown.Keys.Where(t => !t || !t.isActiveAndEnabled).ToList())
        {
            if (gone && !string.IsNullOrEmpty(Shown[gone])) lines.Add(gone.name + " (hidden)");
            Shown.Remove(gone);
        }
        return lines;
    }
}
