/*
 * Builds each battle scene: camera, ground zones, the Game object with its managers and inspector
 * values, an enemy army on story levels, a moving platform, a barrel, and then the whole level UI.
 * BuildLevel sets the values that depend on the level (cash, unit cap, enemy count) and calls
 * BuildLevelUi last, which wires each button's listener to a component it has just added. The
 * Units and Prices tables are read together by index. Each unit's Name is also its prefab name for
 * Prefab and the name of its deployment entry, so Host can find the entry by that name. Custom
 * battle is the same scene built with level -1: no enemies, more cash and a higher unit cap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The units on sale: type, entry name, price, stats shown and level they open on.</summary>
    private static readonly UnitConfigurationEntrySO[] Units =
    {
        new UnitConfigurationEntrySO { UnitType = UnitTypeEnum.Sword_4, Name = "Swordsman", Damage = 120, TotalHealth = 100, AvailableFromLevel = 0, Speed = 1, Range = 0 },
        new UnitConfigurationEntrySO { UnitType = UnitTypeEnum.Crossbow_8, Name = "Archer", Damage = 40, TotalHealth = 100, AvailableFromLevel = 0, Speed = 1, Range = 10 },
        new UnitConfigurationEntrySO { UnitType = UnitTypeEnum.Skeleton_06_Mage, Name = "Mage", Damage = 35, TotalHealth = 100, AvailableFromLevel = 2, Speed = 1, Range = 8 },
        new UnitConfigurationEntrySO { UnitType = UnitTypeEnum.BombThrower_14, Name = "ChickenThrower", Damage = 30, TotalHealth = 100, AvailableFromLevel = 3, Speed = 1, Range = 9 },
        new UnitConfigurationEntrySO { UnitType = UnitTypeEnum.Exploder_13, Name = "Bomber", Damage = 500, TotalHealth = 100, AvailableFromLevel = 4, Speed = 1.5f, Range = 6 },
        new UnitConfigurationEntrySO { UnitType = UnitTypeEnum.CannonAndArtilleryMan_16, Name = "Cannon", Damage = 120, TotalHealth = 100, AvailableFromLevel = 5, Speed = 1, Range = 0 }
    };

    /// <summary>
    /// Prices[i] is the cost of Units[i], and BuildLevelUi reads the two side by side, so both
    /// arrays must keep the same length and order: the Mage costs 200, the Cannon 300. The prefabs
    /// in Prefabs.cs set their own damage and range rather than reading these entries; the values
    /// agree now (Archer 40 and 10, Bomber 500 and 6) and must be changed in both places together.
    /// </summary>
    private static readonly int[] Prices = { 100, 150, 200, 200, 150, 300 };

    /// <summary>A level scene; -1 is CustomBattle, where the player places both sides.</summary>
    private static void BuildLevel(int level)
    {
        // A negative level means custom battle; every choice below that differs for custom battle
        // reads this flag.
        var custom = level < 0;
        // The camera sits 20 up and 22 back from the centre and looks at (0, 0, 2), over both
        // ground zones; the MainCamera tag lets Camera.main find it, which Host's tap command
        // needs.
        var camera = Make("Main Camera", null, c => c.AddComponent<Camera>(), new Vector3(0, 20, -22));
        camera.tag = "MainCamera";
        camera.transform.LookAt(new Vector3(0, 0, 2));
        Make("EventSystem", null, e => e.AddComponent<EventSystem>());
        Make("BattleMusic", null, m =>
        {
            m.AddComponent<AudioSource>();
            var music = m.AddComponent<BattleMusic>();
            music.DeploymentAudioClip = new AudioClip("Deployment");
            music.BattleAudioClip = new AudioClip("Battle");
        });
        // Three flat colliders tile the field along z, with their tops at y = 0 (centre -0.5,
        // height 1): Side1Ground spans z -12 to -2, NoMansLand -2 to 2 and Side2Ground 2 to 12,
        // each from x -12 to 12. The two side zones are handed to the deployment manager below.
        var side1Zone = Make("Side1Ground", null, g => g.AddComponent<BoxCollider>().size = new Vector3(24, 1, 10), new Vector3(0, -0.5f, -7));
        var side2Zone = Make("Side2Ground", null, g => g.AddComponent<BoxCollider>().size = new Vector3(24, 1, 10), new Vector3(0, -0.5f, 7));
        Make("NoMansLand", null, g => g.AddComponent<BoxCollider>().size = new Vector3(24, 1, 4), new Vector3(0, -0.5f, 0));

        var game = Make("Game", null);
        var configuration = game.AddComponent<LevelConfiguration>();
        configuration.AllowPlaceUnitsBothSides = custom;
        // Cash grows with the level: level 0 gives 400, and level 3 gives 400 + 300 = 700. Custom
        // battle gets a flat 1000 and a cap of 8 units instead of 5.
        configuration.LevelCash = custom ? 1000 : 400 + 100 * level;
        configuration.MaxUnitCount = custom ? 8 : 5;
        game.AddComponent<GameManager>();
        game.AddComponent<UnitManager>();
        var deployment = game.AddComponent<UnitDeploymentManager>();
        // The deployment manager gets all six entries, each with its own AvailableFromLevel.
        deployment.UnitConfigurationListSo = new UnitConfigurationListSO { UnitsConfigurations = Units.ToList() };
        deployment.Side1Zone = side1Zone.transform;
        deployment.Side2Zone = side2Zone.transform;
        game.AddComponent<InputManager>();
        game.AddComponent<CollistionIgnorer>();
        game.AddComponent<ConstTimeScale>();
        // One cash manager per side, each on its own object, numbered 1 and 2 like the CashStat
        // panels in BuildLevelUi.
        Make("CashManager1", null, c => c.AddComponent<CashManager>().Side = 1);
        Make("CashManager2", null, c => c.AddComponent<CashManager>().Side = 2);
        if (!custom)
        {
            // Only story levels get a pre-placed enemy army on side 2, configured on start.
            var enemies = game.AddComponent<EnemyUnitConfigurator>();
            enemies.Side = 2;
            enemies.ConfigreAllOnStart = true;
            // With integer division, levels 0 to 9 give one enemy and 10 to 19 give two; from
            // level 40 up the count stays at 5.
            var count = Mathf.Min(1 + level / 10, 5);
            // Enemies alternate Swordsman, Archer, Swordsman and so on, 3 apart along x and
            // centred on 0. For count 3, i = 0, 1, 2 gives x = -3, 0, 3. They stand at z = 10,
            // inside Side2Ground, turned 180 degrees to face side 1.
            for (var i = 0; i < count; i++)
                Object.Instantiate(Prefab(i % 2 == 0 ? "Swordsman" : "Archer"), new Vector3((i - (count - 1) / 2f) * 3, 0, 10), Quaternion.Euler(0, 180, 0));
        }

        // These objects only mark places: the platform starts at (9, 0, 0), goes to
        // PlatformTarget1 at z = 4 with ease in and out and a 0.5 s wait, then linearly to
        // PlatformTarget2 at z = -4. It scales toward PlatformScale's 2 × 1 × 2 with ease out, and
        // MoveTime is 2.
        var target1 = Make("PlatformTarget1", null, null, new Vector3(9, 0, 4));
        var target2 = Make("PlatformTarget2", null, null, new Vector3(9, 0, -4));
        var scale = Make("PlatformScale", null);
        scale.transform.localScale = new Vector3(2, 1, 2);
        Make("Platform", null, p =>
        {
            p.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
            var mover = p.AddComponent<PlatformMover>();
            // The mover's lists and time are private fields, so Set writes them by reflection;
            // each field name must match exactly.
            Set(mover, "PositionMoverDetails", new List<MoverDetailsPosition>
            {
                new MoverDetailsPosition { EndPosition = target1.transform, EasingType = MoverDetailsEasingType.EaseInOut, WaitTimeAtDestination = 0.5f },
                new MoverDetailsPosition { EndPosition = target2.transform, EasingType = MoverDetailsEasingType.Linear }
            });
            Set(mover, "ScaleMoverDetails", new List<MoverDetailsScale> { new MoverDetailsScale { EndScale = scale.transform, EasingType = MoverDetailsEasingType.EaseOut } });
            Set(mover, "MoveTime", 2f);
        }, new Vector3(9, 0, 0));
        // A barrel in NoMansLand at z = 1, its centre at y = 0.5. Its DestroyEffect is the shared
        // Explosion prefab.
        Make("Barrel", null, b =>
        {
            b.AddComponent<BoxCollider>();
            b.AddComponent<ObjectDestoyScript>().DestroyEffect = Prefab("Explosion");
            b.GetComponent<ElementHealth>().Configure(30);
        }, new Vector3(-10, 0.5f, 1));

        BuildLevelUi(custom);
    }

    /// <summary>
    /// Builds the level canvas: a deployment panel that starts shown and a battle panel built
    /// inactive, both handed to UIMasterControl. Each button's listener is the matching method of a
    /// component added here.
    /// </summary>
    private static void BuildLevelUi(bool custom)
    {
        var canvas = Ui("Canvas", null);
        var deploymentPanel = Ui("DeploymentPanel", canvas);
        var battlePanel = Ui("BattlePanel", canvas, false);
        var master = canvas.AddComponent<UIMasterControl>();
        master.DeploymentGuiTransforms = new List<Transform> { deploymentPanel.transform };
        master.BattleGuiTransforms = new List<Transform> { battlePanel.transform };
        var deploymentUI = canvas.AddComponent<DeploymentUI>();
        MessageBox(canvas);

        // One entry per unit, named with the unit's Name so Host can find it by name; its child
        // text, the name followed by Price, starts empty. Its Prefab is looked up by the same
        // Name, so the name must be one that MakePrefab knows, or MakePrefab throws
        // ArgumentException.
        for (var i = 0; i < Units.Length; i++)
        {
            var entry = Ui(Units[i].Name, deploymentPanel);
            entry.AddComponent<Image>();
            Text(Units[i].Name + "Price", entry, "");
            var entryUI = entry.AddComponent<UnitEntryUI>();
            entryUI.UnitType = Units[i].UnitType;
            entryUI.Prefab = Prefab(Units[i].Name);
            entryUI.Price = Prices[i];
        }
        // The delete tool's Image is handed over together with red as its active colour.
        var deleteTool = Button("DeleteTool", deploymentPanel, "Delete", deploymentUI.DeleteToolClick);
        deploymentUI.DeleteToolBtnImage = deleteTool.GetComponent<Image>();
        deploymentUI.ActiveDeleteToolColor = Color.red;
        var deleteAll = Button("DeleteAll", deploymentPanel, "Delete all", deploymentUI.DeleteAllClick);
        // Start battle calls UIMasterControl.StartBattle directly.
        var startBattle = Button("StartBattle", deploymentPanel, "Start battle", master.StartBattle);
        // Sides 1 and 2 each get a CashStat panel with its own empty texts: Cash1 and Units1, then
        // Cash2 and Units2.
        for (var side = 1; side <= 2; side++)
        {
            var stat = Ui("CashStat" + side, deploymentPanel).AddComponent<CashStatUI>();
            stat.Side = side;
            stat.MainPanelTransform = Ui("CashPanel" + side, stat.gameObject).transform;
            stat.CashText = Text("Cash" + side, stat.MainPanelTransform.gameObject, "");
            stat.UnitCountText = Text("Units" + side, stat.MainPanelTransform.gameObject, "");
        }
        // InfoToggle is made with no click listener; DeploymentInfoUI holds its ToggleButton,
        // which is given the On and Off sprites.
        var toggle = Button("InfoToggle", deploymentPanel, "Info", null).gameObject.AddComponent<ToggleButton>();
        toggle.ToggleImage = toggle.GetComponent<Image>();
        toggle.OnSprite = new Sprite("InfoOn");
        toggle.OffSprite = new Sprite("InfoOff");
        var info = Ui("DeploymentInfo", deploymentPanel).AddComponent<DeploymentInfoUI>();
        // The info panel starts hidden, and its six stat texts start empty.
        var infoPanel = Ui("InfoPanel", info.gameObject, false);
        info.MainPanel = infoPanel.transform;
        info.ToggleButton = toggle;
        info.TitleText = Text("InfoTitle", infoPanel, "");
        info.DamageText = Text("InfoDamage", infoPanel, "");
        info.TotalHpText = Text("InfoTotalHp", infoPanel, "");
        info.HpPerPartText = Text("InfoHpPerPart", infoPanel, "");
        info.SpeedText = Text("InfoSpeed", infoPanel, "");
        info.RangeText = Text("InfoRange", infoPanel, "");

        // Time controls: >> calls SwitchToNext, << calls SwitchToPrev, and || calls
        // TogglePlayPause; the || button's Image is handed over with the Play and Pause sprites.
        // Reset gets no listener here, only its transform.
        var timeManager = Ui("TimeManager", canvas).AddComponent<TimeManagerUI>();
        var timePanel = Ui("TimePanel", timeManager.gameObject);
        timeManager.MainPanel = timePanel.transform;
        timeManager.SpeedUpButton = Button("SpeedUp", timePanel, ">>", timeManager.SwitchToNext);
        timeManager.SpeedDownButton = Button("SpeedDown", timePanel, "<<", timeManager.SwitchToPrev);
        timeManager.PausePlayeImage = Button("PlayPause", timePanel, "||", timeManager.TogglePlayPause).GetComponent<Image>();
        timeManager.PlaySprite = new Sprite("Play");
        timeManager.PauseSprite = new Sprite("Pause");
        timeManager.SpeedText = Text("Speed", timePanel, "");
        timeManager.ResetBtn = Button("Reset", timeManager.gameObject, "Reset", null).transform;

        // The pause panel starts hidden. Resume calls Hide(true), and Menu calls ShowMenu.
        var pause = Ui("Pause", canvas).AddComponent<PausePanelUI>();
        var pausePanel = Ui("PausePanel", pause.gameObject, false);
        pause.MainPanel = pausePanel.transform;
        var resume = Button("Resume", pausePanel, "Resume", () => pause.Hide(true));
        var menu = Button("Menu", pausePanel, "Menu", pause.ShowMenu);
        // The Pause button lives on the battle panel, which starts inactive, so Host's click
        // cannot find it until that panel is shown.
        Button("PauseButton", battlePanel, "Pause", pause.Show);

        // The end window's title starts empty, and its three buttons get no listeners here.
        var end = Ui("EndWindow", canvas).AddComponent<EndWndUI>();
        var endPanel = Ui("EndPanel", end.gameObject, false);
        end.MainPanelTransform = endPanel.transform;
        end.TitleText = Text("EndTitle", endPanel, "");
        end.ConfinueButton = Button("EndContinue", endPanel, "Continue", null);
        end.RestartButton = Button("Restart", endPanel, "Restart", null);
        end.BtnUnlockForAd = Button("UnlockForAd", endPanel, "Unlock for ad", null);

        // Translations for six button labels, written into LanguageInLevels' private
        // _translationList; each entry points at the label Text that Translation finds inside the
        // button.
        Set(canvas.AddComponent<LanguageInLevels>(), "_translationList", new List<LanguageModel>
        {
            Translation(startBattle, "Start battle", "Начать битву", "Почати битву"),
            Translation(deleteAll, "Delete all", "Удалить всех", "Видалити всіх"),
            Translation(resume, "Resume", "Продолжить", "Продовжити"),
            Translation(menu, "Menu", "Меню", "Меню"),
            Translation(end.RestartButton, "Restart", "Заново", "Знову"),
            Translation(end.ConfinueButton, "Continue", "Продолжить", "Продовжити")
        });
    }
}
