/*
 * Builds each scene's objects in code as it loads. Host.Start hooks Build to
 * SceneManager.sceneLoaded, and Build picks MainScene, the custom battle (level -1) or a numbered
 * level from the loaded name. The builders share a few helpers: Make for plain objects, Ui for
 * RectTransform objects, Text and Button for labels and clickable objects, and Set for private
 * fields through reflection. Prefab templates are cached in static fields across scene loads, and
 * ClearPrefabs, called from Host.Start, drops them so a restart builds them again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes as the editor would hold them: objects, inspector values and button listeners. No
/// game logic lives here.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The custom-battle name is checked before the level prefix, so it goes to BuildLevel(-1) even
    /// if it starts with that prefix. For a level name, the text from the sixth character on is
    /// parsed as the level number.
    /// </summary>
    public static void Build(string sceneName)
    {
        // An unknown name, or a level name whose tail is not an integer, only logs an error and
        // builds nothing.
        if (sceneName == Consts.Scenes.MainScene) BuildMainScene();
        else if (sceneName == Consts.Scenes.CustomBattleLevel) BuildLevel(-1);
        else if (sceneName.StartsWith(Consts.Scenes.LevelScene) && int.TryParse(sceneName.Substring(5), out var level)) BuildLevel(level);
        else Debug.LogError("No scene named " + sceneName);
    }

    /// <summary>
    /// The start, level-select, coming-soon and god-mode panels are each built inactive under an
    /// active holder object. The EventSystem object also carries the drag, frame-rate and
    /// time-scale components.
    /// </summary>
    private static void BuildMainScene()
    {
        var canvas = Ui("Canvas", null);
        Make("EventSystem", null, e =>
        {
            e.AddComponent<EventSystem>();
            e.AddComponent<EventSystemDragScaller>();
            e.AddComponent<SetTargetFps>();
            e.AddComponent<ConstTimeScale>();
        });
        MessageBox(canvas);

        var start = Ui("StartMenu", canvas);
        var startPanelUI = start.AddComponent<StartPanelUI>();
        var startPanel = Ui("StartPanel", start, false);
        startPanelUI.MainPanelTransform = startPanel.transform;
        // Continue and Custom Battle call StartPanelUI methods; the lock image sits inside the
        // Custom Battle button.
        var continueButton = Button("Continue", startPanel, "Continue", startPanelUI.OpenLevelSelect);
        var customButton = Button("CustomBattle", startPanel, "Custom Battle", startPanelUI.OpenCustomBattle);
        startPanelUI.LockImage = Ui("LockImage", customButton.gameObject).AddComponent<Image>();
        var exitButton = Button("Exit", startPanel, "Exit", startPanelUI.Exit);
        // GodCaller and Language get no listener: GodCaller goes to GodModeUI, and Language goes
        // by reflection to LanguageChangeManager.
        var godCaller = Button("GodCaller", startPanel, "v1.0", null);
        var languageButton = Button("Language", startPanel, "EN", null);

        var languageManager = start.AddComponent<LanguageChangeManager>();
        Set(languageManager, "_changeLanguageButton", languageButton);
        // The Back translation is added at 670, once that button exists, before the list is
        // written into the manager's private _listWithTranslations.
        var translations = new List<LanguageModel>
        {
            Translation(continueButton, "Continue", "Продолжить", "Продовжити"),
            Translation(customButton, "Custom Battle", "Поединок", "Поєдинок"),
            Translation(exitButton, "Exit", "Выход", "Вихід")
        };

        var levelSelect = Ui("LevelSelect", canvas);
        var levelManager = levelSelect.AddComponent<LevelManagerUI>();
        var levelPanel = Ui("LevelSelectPanel", levelSelect, false);
        levelManager.MainPanelTransform = levelPanel.transform;
        var levels = Ui("Levels", levelPanel);
        levelManager.LevelPanelTransform = levels.transform;
        // The grid takes the children of Levels itself (AutoAssignChildren), and Next and Prev
        // scroll it.
        var grid = levels.AddComponent<ScrollableGrid>();
        grid.AutoAssignChildren = true;
        grid.NextButton = Button("Next", levelPanel, ">", grid.ScrollToNext);
        grid.PrevButton = Button("Prev", levelPanel, "<", grid.ScrollToPrev);
        levelManager.BackButton = Button("Back", levelPanel, "Back", null);
        // The loading text starts hidden.
        levelManager.LoadingTransform = Text("Loading", levelPanel, "Loading...", false).transform;
        // One level-entry prefab is built and reused on every MainScene load until ClearPrefabs is
        // called.
        levelManager.LevelEntryPrefab = LevelEntryPrefab();
        translations.Add(Translation(levelManager.BackButton, "Back", "Назад", "Назад"));
        Set(languageManager, "_listWithTranslations", translations);

        var comingSoon = Ui("ComingSoon", canvas);
        var comingSoonPanel = Ui("ComingSoonPanel", comingSoon, false);
        comingSoon.AddComponent<NewLevelComingSoonPanelUI>().MainPanelTransform = comingSoonPanel.transform;
        Text("ComingSoonText", comingSoonPanel, "New levels are coming soon!");
        // OK hides the panel directly rather than going through NewLevelComingSoonPanelUI.
        Button("CloseComingSoon", comingSoonPanel, "OK", () => comingSoonPanel.SetActive(false));

        var god = Ui("GodMode", canvas);
        var godModeUI = god.AddComponent<GodModeUI>();
        var godPanel = Ui("GodModePanel", god, false);
        godModeUI.EnableGodCaller = godCaller;
        godModeUI.GodModePanel = godPanel.transform;
        godModeUI.GodModePassInput = Ui("GodPassword", godPanel).AddComponent<InputField>();
        godModeUI.GodModeAcceptButton = Button("GodAccept", godPanel, "Accept", null);
        godModeUI.ClosePanelButton = Button("GodClose", godPanel, "Close", null);

        var animation = Ui("StartMenuAnimation", canvas);
        var tweens = new List<EasyTween>();
        // Three tweens, one per title text. Each text starts inactive as a sibling of its tween
        // object and is that tween's Target.
        foreach (var title in new[] { "Title", "Subtitle", "Credits" })
        {
            var tween = Ui(title + "Tween", animation).AddComponent<EasyTween>();
            tween.Target = Text(title, animation, title == "Title" ? "Place your army" : title == "Subtitle" ? "Start the battle" : "Good luck", false).gameObject;
            tweens.Add(tween);
        }
        Set(animation.AddComponent<StartMenuAnimation>(), "_easyTweens", tweens.ToArray());
    }

    /// <summary>
    /// Cache for the level-entry prefab, kept across scene loads and cleared by ClearPrefabs.
    /// </summary>
    private static LevelEntryUI _levelEntryPrefab;

    private static LevelEntryUI LevelEntryPrefab()
    {
        // Unity's truth test fails for null or a destroyed entry, and either case leads to a
        // rebuild.
        if (_levelEntryPrefab) return _levelEntryPrefab;
        var entry = Ui("LevelEntry", null);
        entry.AddComponent<Image>();
        Text("Number", entry, "");
        _levelEntryPrefab = entry.AddComponent<LevelEntryUI>();
        _levelEntryPrefab.LockedSprite = new Sprite("Locked");
        _levelEntryPrefab.UnlockedSprite = new Sprite("Unlocked");
        entry.AsPrefab();
        return _levelEntryPrefab;
    }

    /// <summary>
    /// Host.Start calls this before loading MainScene, so every prefab is built again after the
    /// engine reset.
    /// </summary>
    public static void ClearPrefabs()
    {
        _levelEntryPrefab = null;
        _prefabs.Clear();
    }

    private static MessageBoxUI MessageBox(GameObject canvas)
    {
        var box = Ui("MessageBox", canvas).AddComponent<MessageBoxUI>();
        box.MainPanelTransform = Ui("MessagePanel", box.gameObject, false).transform;
        box.MessageText = Text("Message", box.MainPanelTransform.gameObject, "");
        box.NotificationColor = Color.white;
        box.WarningColor = Color.yellow;
        box.ErrorColor = Color.red;
        return box;
    }

    /// <summary>
    /// The first Text under the owner is the one translated; for a Button, that is its label. An
    /// owner with no Text leaves text null and throws here.
    /// </summary>
    private static LanguageModel Translation(Component owner, string english, string russian, string ukranian)
    {
        var text = owner.GetComponentInChildren<Text>();
        return new LanguageModel
        {
            ObjectName = text.name, TextComponent = text, GameObject = text.gameObject,
            English = english, Russian = russian, Ukranian = ukranian
        };
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so position is local to the parent, or
    /// world for a root. The active state is set before setup runs.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, Action<GameObject> setup = null, Vector3 position = default(Vector3), bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        setup?.Invoke(go);
        return go;
    }

    /// <summary>
    /// Makes an object with a RectTransform; unlike Make, it sets no position.
    /// </summary>
    private static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    private static Text Text(string name, GameObject parent, string text, bool active = true)
    {
        var component = Ui(name, parent, active).AddComponent<Text>();
        component.text = text;
        return component;
    }

    /// <summary>
    /// The label is a child Text named name plus Label, which Host.Find matches when it looks up a
    /// clickable object by its label. A null onClick adds no listener.
    /// </summary>
    private static Button Button(string name, GameObject parent, string label, UnityAction onClick)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        Text(name + "Label", go, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Sets a private serialized field, as the inspector does.</summary>
    private static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the type lacks, so a misspelt field name throws
        // NullReferenceException here.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
