/*
 * Drives the game end to end through the host inherited from GameTest. Facts issue UI commands
 * with Do ("click X", "type X value"), put units on the field with Place, advance simulated time
 * with Host.Wait, and read state back through Shown, TextOf, Get and All. Facts that do not Load a
 * scene start from the main scene's start panel. Host.Start brings the game up again while the
 * level and language storage persists, so several facts set progress, restart, and then check what
 * was kept. Timed checks pick waits that fall between two game timers, so they break if a delay or
 * duration in the game changes.
 */
using System.Collections.Generic;
using System.Linq;
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of the game, driven through the example host.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// The message speaks of level 10, yet UnlockLevel(9) lifts the lock; level indices start at
    /// zero, as the Level0 scene name also shows.
    /// </summary>
    [Fact]
    public void StartPanel_ShowsLocksCustomBattleUntilLevelTenAndQuits()
    {
        Assert.True(Shown("StartPanel"));
        Assert.True(Get<Image>("LockImage").enabled);
        Do("click CustomBattle");
        Assert.Equal("Unlock at least level 10 to play custom battle !", TextOf("Message"));
        Assert.Equal("MainScene", Scene);

        GameStorageManager.UnlockLevel(9);
        // The lock image is only checked again after a restart, so the start panel reads storage
        // when it comes up rather than as storage changes.
        Host.Start();
        Assert.False(Get<Image>("LockImage").enabled);
        Do("click CustomBattle");
        Assert.Equal("CustomBattle", Scene);

        // The previous click left the game in CustomBattle, so it restarts to get the Exit button
        // back.
        Host.Start();
        Do("click Exit");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void LevelSelect_PagesTheLevelsLoadsOpenOnesAndOpensComingSoonForTheLast()
    {
        Do("click Continue");
        Assert.False(Shown("StartPanel"));
        var entries = All<LevelEntryUI>();
        // On fresh storage the first page lists labels 1 to 10, and only the first entry shows the
        // unlocked sprite.
        Assert.Equal(Enumerable.Range(1, 10).Select(n => n.ToString()), entries.Select(e => e.NumberText.text));
        Assert.Equal(new[] { "Unlocked", "Locked" }, entries.Take(2).Select(e => e.LockedImage.sprite.name));
        // Next moves the page by ten entries, so the first label becomes 11.
        Do("click Next");
        Assert.Equal("11", All<LevelEntryUI>().First().NumberText.text);
        // Entry "2" is still locked, so clicking it leaves the scene unchanged.
        Do("click Prev", "click 2");
        Assert.Equal("MainScene", Scene);
        Do("click Back");
        Assert.True(Shown("StartPanel"));
        Assert.False(Shown("LevelSelectPanel"));

        Do("click Continue");
        // The click handler is called directly with a null event, so it must not read the pointer
        // data. Entry "1" loads Level0: labels run one above scene indices, and the scene switches
        // only after the loading panel has shown.
        Host.Find("1").GetComponent<LevelEntryUI>().OnPointerClick(null);
        Assert.True(Shown("Loading"));
        Host.Wait(0.1f);
        Assert.Equal("Level0", Scene);

        GodMode.UnlockAllLevels();
        Host.Start();
        Do("click Continue");
        // There are 101 levels, so ten Next clicks reach the eleventh page, whose only entry is
        // 101; that last entry opens the coming-soon panel instead of loading a scene.
        for (var page = 0; page < 10; page++) Do("click Next");
        Do("click 101");
        Assert.True(Shown("ComingSoonPanel"));
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void Language_CyclesRelabelsAndIsKeptForTheNextStartAndTheLevels()
    {
        // Each click moves one step through a cycle of three languages: clicks one and two give RU
        // and UA, and clicks three and four come back around to RU.
        Do("click Language");
        Assert.Equal(new[] { "RU", "Продолжить" }, new[] { TextOf("LanguageLabel"), TextOf("ContinueLabel") });
        Do("click Language");
        Assert.Equal(new[] { "UA", "Вихід" }, new[] { TextOf("LanguageLabel"), TextOf("ExitLabel") });
        Do("click Language", "click Language");
        Assert.Equal("RU", TextOf("LanguageLabel"));

        // The chosen language survives the restart and also relabels the buttons and messages
        // inside a level scene.
        Host.Start();
        Assert.Equal(new[] { "RU", "Продолжить" }, new[] { TextOf("LanguageLabel"), TextOf("ContinueLabel") });
        Load("Level0");
        Assert.Equal("Начать битву", TextOf("StartBattleLabel"));
        Do("click StartBattle");
        Assert.Equal("Разместите хотя бы одного бойца, чтобы начать сражение", TextOf("Message"));
    }

    [Fact]
    public void GodMode_OpensOnTheEleventhClickAndOnlyThePasswordUnlocksEveryLevel()
    {
        // The caller counts clicks: ten leave the panel closed and the eleventh opens it.
        for (var i = 0; i < 10; i++) Do("click GodCaller");
        Assert.False(Shown("GodModePanel"));
        Do("click GodCaller");
        Assert.True(Shown("GodModePanel"));

        // A wrong password keeps the panel open and leaves level 50 locked.
        Do("type GodPassword letmein", "click GodAccept");
        Assert.True(Shown("GodModePanel"));
        Assert.False(GameStorageManager.IsLevelUnlocked(50));

        // The correct password closes the panel and unlocks every stored level model.
        Do("type GodPassword <GOD_MODE_PASSWORD>", "click GodAccept");
        Assert.False(Shown("GodModePanel"));
        Assert.True(GameStorageManager.AllLevelsModels.All(l => l.IsUnlocked));

        Do("click GodCaller", "click GodClose");
        Assert.False(Shown("GodModePanel"));
    }

    [Fact]
    public void StartMenuAnimation_OpensTheTweensHalfASecondApart()
    {
        // Title, subtitle and credits appear in turn: the title by 0.7 s, the subtitle between 0.7
        // and 1.2 s, and the credits between 1.2 and 1.7 s, so successive reveals are half a
        // second apart.
        Assert.False(Shown("Title"));
        Host.Wait(0.7f);
        Assert.Equal(new[] { true, false }, new[] { Shown("Title"), Shown("Subtitle") });
        Host.Wait(0.5f);
        Assert.Equal(new[] { true, false }, new[] { Shown("Subtitle"), Shown("Credits") });
        Host.Wait(0.5f);
        Assert.True(Shown("Credits"));
    }

    [Fact]
    public void SavedProgress_LevelsAndLanguageSurviveARestartAndBrokenDataStartsAfresh()
    {
        // UnlockLevel(3) sets the highest unlocked index to 3, and one language click selects
        // Russian; both must survive the restart.
        GameStorageManager.UnlockLevel(3);
        Do("click Language");
        Host.Start();
        Assert.Equal(3, GameStorageManager.MaxUnlockedLevel());
        Assert.Equal(LanguageEnum.Russian, LanguageChangeManager.CurrentLanguage);

        // Corrupt JSON under the levels key makes the next start rebuild storage as 101 levels,
        // none of them unlocked, rather than failing to load.
        PlayerPrefs.SetString(Consts.PlayerPrefs.LevelsKey, "[{\"broken\"");
        Host.Start();
        var levels = GameStorageManager.AllLevelsModels;
        Assert.Equal(101, levels.Count);
        Assert.DoesNotContain(levels, l => l.IsUnlocked);
    }

    [Fact]
    public void Deployment_PlacesPaysDeletesRefundsAndShowsTheSelectedUnit()
    {
        Load("Level0");
        // The mage is greyed out and refuses deployment on Level0.
        Assert.Equal(Color.grey, Get<Image>("Mage").color);
        Do("click Mage");
        Assert.Equal("Unit deployment will be enabled in next maps.", TextOf("Message"));
        // Coordinates come in x, z pairs. Only two of the three taps place a unit: 400 starting
        // cash minus two swordsmen at 100 each leaves 200, and five units less two leaves 3.
        Place("Swordsman", 0, 6, -2, -6, 2, -6);
        Assert.Equal(Color.green, Get<Image>("Swordsman").color);
        Assert.Equal(2, All<UnitDeploymentMark>().Length);
        Assert.Equal(new[] { "Cash: 200", "Units left : 3" }, new[] { TextOf("Cash1"), TextOf("Units1") });
        // The archer costs 150 and leaves 50, which is too little for another swordsman at 100, so
        // the next Place adds no mark and the count stops at 3.
        Place("Archer", -5, -6);
        Place("Swordsman", 5, -6);
        Assert.Equal(3, All<UnitDeploymentMark>().Length);
        Assert.Equal("Cash: 50", TextOf("Cash1"));

        // With the delete tool active, tapping a placed unit removes it and refunds its cost: 50 +
        // 100 = 150.
        Do("click DeleteTool");
        Assert.Equal(Color.red, Get<Image>("DeleteTool").color);
        Host.Tap(-2, -6);
        Assert.Equal(2, All<UnitDeploymentMark>().Length);
        Assert.Equal("Cash: 150", TextOf("Cash1"));

        // With the info toggle on, a unit button shows that unit's stats instead of selecting it
        // for placement.
        Do("click InfoToggle", "click Archer");
        Assert.Equal(new[] { "Archer", "40", "10" }, new[] { TextOf("InfoTitle"), TextOf("InfoDamage"), TextOf("InfoRange") });
        // DeleteAll restores the full budget of 400 cash and 5 units.
        Do("click DeleteAll");
        Assert.Empty(All<UnitDeploymentMark>());
        Assert.Equal(new[] { "Cash: 400", "Units left : 5" }, new[] { TextOf("Cash1"), TextOf("Units1") });

        Load("CustomBattle");
        // In custom battle, z = -6 places for side 1 and z = 6 for side 2; each side pays from its
        // own cash, so both read 900.
        Place("Swordsman", 0, -6, 0, 6);
        Assert.Equal(new[] { 1, 2 }, All<UnitDeploymentMark>().Select(m => m.RootTransform.GetComponent<UnitMark>().Side).OrderBy(s => s));
        Assert.Equal(new[] { "Cash: 900", "Cash: 900" }, new[] { TextOf("Cash1"), TextOf("Cash2") });
    }

    [Fact]
    public void StartBattle_NeedsAUnitThenSwitchesPanelsMusicAndLetsWeaponsPassUnitColliders()
    {
        Load("Level0");
        var game = All<GameManager>().Single();
        // Without a placed friendly unit, the battle refuses to start and the state stays
        // Deployment.
        Do("click StartBattle");
        Assert.Equal("Place at least one team unit to start battle", TextOf("Message"));
        Assert.Equal(GameStateEnum.Deployment, game.GameState);

        Place("Swordsman", 0, -6);
        Do("click StartBattle");
        Assert.Equal(GameStateEnum.Battle, game.GameState);
        Assert.Equal(new[] { false, true, true }, new[] { Shown("DeploymentPanel"), Shown("BattlePanel"), Shown("TimePanel") });
        Assert.Equal("Battle", Get<AudioSource>("BattleMusic").clip.name);

        // A probe on a side-1 weapon records what it touches after the unit is moved up to z =
        // 8.3, next to the enemy. It must hit a body part but nothing named as a swordsman unit,
        // so weapon colliders ignore unit colliders.
        var weapon = All<WeaponBase>().First(w => w.UnitBase.UnitMark.Side == 1);
        var probe = weapon.gameObject.AddComponent<CollisionProbe>();
        weapon.UnitBase.transform.position = new Vector3(0, 0, 8.3f);
        Host.Wait(0.05f);
        Assert.Contains("Body", probe.Hits);
        Assert.DoesNotContain(probe.Hits, hit => hit.StartsWith("Swordsman"));
    }

    [Fact]
    public void Battle_UnitsCloseInFightAndTheLastSideStandingWins()
    {
        Load("Level0");
        var units = All<UnitManager>().Single();
        var winners = new List<int>();
        units.Victory += winners.Add;
        var enemy = All<UnitBase>().Single();
        // Two swordsmen face the single enemy unit already in Level0; after 5 s the enemy has
        // walked below z = 9 and is still alive.
        Place("Swordsman", -1, -6, 1, -6);
        Do("click StartBattle");
        Host.Wait(5);
        Assert.True(enemy.transform.position.z < 9);
        Assert.True(enemy.IsAlive);

        // Walking in to close range, the enemy swings once a timer, not on every step.
        var enemyMelee = enemy.GetComponent<MeleeController>();
        var swingSteps = 0;
        for (var frame = 0; frame < 600; frame++)
        {
            Host.Wait(Host.FrameTime);
            // The counter resets to zero on any frame where the enemy is not both moving and
            // attacking, so the assert lets a swing overlap movement for one frame but never for
            // two in a row.
            swingSteps = enemy.IsAlive && enemyMelee.IsMoving && enemyMelee.IsAttacking ? swingSteps + 1 : 0;
            Assert.True(swingSteps < 2);
        }
        // Within 600 frames the enemy dies with hp below zero, at least one body part has taken
        // damage, and every victory event names side 1.
        Assert.False(enemy.IsAlive);
        Assert.True(enemy.Health.Hp < 0);
        Assert.Contains(enemy.GetComponentsInChildren<ElementHealth>(), part => part.Health < part.MaxHealth);
        Assert.Equal(1, winners.Distinct().Single());

        GameStorageManager.UnlockLevel(3);
        Load("CustomBattle");
        // The bomber's exploder must go off within 3 s of the battle starting.
        Place("Bomber", -8, -3);
        Place("Swordsman", -10, 3);
        var bomb = All<Exploder>().Single();
        Do("click StartBattle");
        Host.Wait(3);
        Assert.True(bomb.IsExploded);

        // The cannon launches its shell once at its power; the shell goes off on contact, or on
        // its fuse once the contact flag is cleared.
        Load("Level5");
        Place("Cannon", 0, -6);
        Do("click StartBattle");
        var gun = All<CannonScript>().Single();
        // NextShell(null) returns the first shell to appear; its launch speed must be within 0.5
        // of the cannon's power.
        var shell = NextShell(null);
        Assert.InRange(shell.Rigidbody.velocity.magnitude, gun.ProjectilePower - 0.5f, gun.ProjectilePower + 0.5f);
        Host.Wait(0.5f);
        Assert.False(shell.IsExpoded);
        // Prefab edits only reach shells spawned afterwards, so the next shell is fetched after
        // them. With contact disabled and a 0.3 s fuse, the shell is destroyed within 0.4 s, and
        // Unity's overloaded equality makes the destroyed object test false.
        gun.ProjectilePrefab.GetComponent<ExplodingProjectile>().InitExplodeOnContact = false;
        gun.ProjectilePrefab.GetComponent<ExplodingProjectile>().ExplosionDelay = 0.3f;
        shell = NextShell(shell);
        Host.Wait(0.4f);
        Assert.False(shell);
    }

    /// <summary>
    /// Polls one frame at a time, for at most 600 frames, until some projectile other than last
    /// exists. Single then throws if none appeared or if more than one new shell is present.
    /// </summary>
    private static ExplodingProjectile NextShell(ExplodingProjectile last)
    {
        for (var frame = 0; frame < 600 && All<ExplodingProjectile>().All(s => s == last); frame++) Host.Wait(Host.FrameTime);
        return All<ExplodingProjectile>().Single(s => s != last);
    }

    [Fact]
    public void EndOfBattle_ShowsTheResultLaterUnlocksTheLevelAndRestartsOrContinues()
    {
        Load("Level0");
        Place("Swordsman", -1, -6, 1, -6);
        Do("click StartBattle");
        var units = All<UnitManager>().Single();
        var ended = false;
        units.Victory += side => ended = true;
        // Waits up to 600 × 0.05 = 30 s of game time for the victory event.
        for (var i = 0; i < 600 && !ended; i++) Host.Wait(0.05f);
        Assert.True(ended);
        // The end panel stays hidden for 1.3 s after victory and shows by 1.6 s, and the win
        // unlocks level 0 in storage.
        Host.Wait(1.3f);
        Assert.False(Shown("EndPanel"));
        Host.Wait(0.3f);
        Assert.Equal("VICTORY!", TextOf("EndTitle"));
        Assert.True(GameStorageManager.IsLevelUnlocked(0));

        // Restart reloads the same level with no deployed units and no end panel.
        Do("click Restart");
        Assert.Equal("Level0", Scene);
        Assert.Empty(All<UnitDeploymentMark>());
        Assert.False(Shown("EndPanel"));

        Place("Swordsman", 0, -6);
        Do("click StartBattle");
        // Dealing 1000 damage to one enemy part ends the battle at once, so waiting 1.6 s covers
        // the delay before the end panel.
        All<UnitBase>().First(u => u.UnitMark.Side == 2).GetComponentInChildren<ElementHealth>().Hit(1000);
        Host.Wait(1.6f);
        Do("click EndContinue");
        Assert.Equal("MainScene", Scene);
        Assert.True(Shown("LevelSelectPanel"));
    }

    [Fact]
    public void TimeControl_ChangesTheScaleAndLabelAndPausesResetsOrLeaves()
    {
        Load("Level0");
        Place("Swordsman", 0, -6);
        Do("click StartBattle");
        // Speed starts at the maximum of 1, so SpeedUp is disabled until SpeedDown lowers the
        // scale to 0.75.
        Assert.False(Get<Button>("SpeedUp").interactable);
        Do("click SpeedDown");
        Assert.Equal("Time .75", TextOf("Speed"));
        Assert.Equal(0.75f, Time.timeScale);
        Assert.True(Get<Button>("SpeedUp").interactable);
        Do("click PlayPause");
        Assert.Equal("Pause", TextOf("Speed"));
        Assert.Equal(0f, Time.timeScale);
        // Unpausing returns the scale to 1.00, not to the 0.75 set before the pause.
        Do("click PlayPause");
        Assert.Equal("Time 1.00", TextOf("Speed"));

        // The pause panel replaces the time panel and stops time; Resume restores both the panel
        // and a scale of 1.
        Do("click PauseButton");
        Assert.Equal(new[] { true, false }, new[] { Shown("PausePanel"), Shown("TimePanel") });
        Assert.Equal(0f, Time.timeScale);
        Do("click Resume");
        Assert.True(Shown("TimePanel"));
        Assert.Equal(1f, Time.timeScale);

        // Reset clears every deployed unit and returns the game to Deployment.
        Do("click Reset");
        Assert.Empty(All<UnitDeploymentMark>());
        Assert.Equal(GameStateEnum.Deployment, All<GameManager>().Single().GameState);
        Place("Swordsman", 0, -6);
        // Menu goes back to the main scene, where the title animation plays again within 2 s.
        Do("click StartBattle", "click PauseButton", "click Menu");
        Assert.Equal("MainScene", Scene);
        Host.Wait(2);
        Assert.True(Shown("Title"));
    }

    [Fact]
    public void Messages_ShowInTheirColourAndHideAfterTheFadeTimeFromTheNewest()
    {
        // Warnings show in yellow and plain messages in white. The newest message restarts the
        // hide timer: "Done" is still shown 1.5 s after it appears and is gone by 2.1 s.
        MessageBoxUI.ShowMessage("Careful", MessageTypeEnum.Warning);
        Assert.Equal(Color.yellow, Get<Text>("Message").color);
        Host.Wait(1.5f);
        MessageBoxUI.ShowMessage("Done");
        Assert.Equal(Color.white, Get<Text>("Message").color);
        Host.Wait(1.5f);
        Assert.Equal("Done", TextOf("Message"));
        Host.Wait(0.6f);
        Assert.False(Shown("MessagePanel"));
    }

    [Fact]
    public void Platform_WaitsMovesAndScalesToItsTargetWithEasingAndComesBack()
    {
        Load("Level0");
        var platform = Host.Find("Platform").transform;
        // The platform holds at z = 0 for the first 0.8 s, then moves and grows, reaching z = 4 at
        // scale 2 by 2.9 s and coming back to z = 0 at scale 1 by 6.5 s.
        Host.Wait(0.8f);
        Assert.Equal(0, platform.position.z, 3);
        Host.Wait(0.4f);
        Assert.InRange(platform.position.z, 0.01f, 0.3f);
        Assert.InRange(platform.localScale.x, 1.25f, 1.6f);
        Host.Wait(1.7f);
        Assert.Equal(new[] { 4f, 2f }, new[] { platform.position.z, platform.localScale.x }.Select(v => (float)System.Math.Round(v, 2)));
        Host.Wait(3.6f);
        Assert.Equal(new[] { 0f, 1f }, new[] { platform.position.z, platform.localScale.x }.Select(v => (float)System.Math.Round(v, 2)));

        // Each later trip goes to its drawn target with that target's own easing and hold, until
        // one has gone to the second target.
        var toFirst = true;
        for (var trip = 0; trip < 30 && toFirst; trip++)
        {
            var z = platform.position.z;
            // Waits in 0.1 s steps, for up to 2 s, until the platform starts moving, then samples
            // 0.4 s into the leg; the sign of z shows which target this trip drew.
            for (var i = 0; i < 20 && platform.position.z == z; i++) Host.Wait(0.1f);
            Host.Wait(0.4f);
            toFirst = platform.position.z > 0;
            Assert.InRange(platform.position.z, toFirst ? 0.05f : -1.1f, toFirst ? 0.4f : -0.7f);
            Host.Wait(2.8f);
            Assert.InRange(platform.position.z, toFirst ? 3.99f : -3.85f, toFirst ? 4.01f : -3.2f);
            Host.Wait(2.5f);
        }
        Assert.False(toFirst);

        // At a slower speed a leg's last step overshoots its time, and still ends on the target.
        Place("Swordsman", 0, -6);
        Do("click StartBattle", "click SpeedDown");
        var last = platform.position.z;
        // At 0.75 speed, it samples every 0.1 s, for up to 1000 samples, until the platform is
        // below z = -3 and has stopped between two samples.
        for (var i = 0; i < 1000 && !(last < -3 && platform.position.z == last); i++)
        {
            last = platform.position.z;
            Host.Wait(0.1f);
        }
        Assert.Equal(-4f, (float)System.Math.Round(platform.position.z, 4));
    }

    [Fact]
    public void ScriptManager_CachesSingletonsAndComponentsPerTransformAndType()
    {
        // The manager returns the scene's single StartPanelUI as the singleton.
        new GameObject("Scripts").AddComponent<ScriptManager>();
        Assert.Same(All<StartPanelUI>().Single(), ScriptManager.GetSingletonScript<StartPanelUI>());
        var unit = new GameObject("Unit");
        var body = unit.AddComponent<Rigidbody>();
        var box = unit.AddComponent<BoxCollider>();
        var child = new GameObject("Child");
        child.transform.SetParent(unit.transform);
        var sphere = child.AddComponent<SphereCollider>();

        Assert.Same(body, ScriptManager.GetComponentSelf<Rigidbody>(unit.transform));
        Assert.Same(box, ScriptManager.GetComponentSelf<BoxCollider>(unit.transform));
        Assert.Same(sphere, ScriptManager.GetComponentSelfChildren<SphereCollider>(unit.transform));
        // The list holds the transform's own collider first, then the child's.
        Assert.Equal(new Collider[] { box, sphere }, ScriptManager.GetComponentsSelfChildren<Collider>(unit.transform));
        Object.Destroy(box);
        Host.Wait(0.05f);
        // The box is still returned after it is destroyed, because lookups are cached per
        // transform and type and the cache is not cleared on destroy.
        Assert.Same(box, ScriptManager.GetComponentSelf<BoxCollider>(unit.transform));
    }

    [Fact]
    public void TabsAIMelee_WalksOnTheGroundStopsWithHysteresisAndAttacksFacingTheTarget()
    {
        var target = new GameObject("Target").transform;
        var ai = new GameObject("AI").AddComponent<TabsAIMelee>();
        ai.MoveTarget = target;
        // The target sits 5 up and 4 ahead; the move vector is flattened to the ground and
        // normalised to (0, 0, 1), and no attack starts at that range.
        target.position = new Vector3(0, 5, 4);
        Host.Wait(0.05f);
        Assert.Equal(new Vector3(0, 0, 1), ai.state.move);
        Assert.Equal(0, ai.state.actionIndex);

        target.position = new Vector3(0, 0, 0.4f);
        Host.Wait(0.05f);
        // At 0.4 the AI stops. At 0.7 it stays stopped and attacks, while at 0.8 it walks again,
        // so the distance to resume walking lies above the distance where it stops.
        Assert.Equal(Vector3.zero, ai.state.move);
        target.position = new Vector3(0, 0, 0.7f);
        Host.Wait(0.05f);
        Assert.Equal(Vector3.zero, ai.state.move);
        Assert.Equal(1, ai.state.actionIndex);
        // Targets to the side or behind get no attack, even at close range.
        target.position = new Vector3(0.4f, 0, -0.2f);
        Host.Wait(0.05f);
        Assert.Equal(0, ai.state.actionIndex);
        target.position = new Vector3(-0.4f, 0, 0);
        Host.Wait(0.05f);
        Assert.Equal(0, ai.state.actionIndex);
        target.position = new Vector3(0, 0, 0.8f);
        Host.Wait(0.05f);
        Assert.Equal(new Vector3(0, 0, 1), ai.state.move);
    }

    [Fact]
    public void TabsProp_OffsetsTheCentreOfMassOnStartAndRestoresMassOnPickUpAndDrop()
    {
        var muscle = new GameObject("Muscle");
        var body = muscle.AddComponent<Rigidbody>();
        body.mass = 3;
        // On start the prop shifts the muscle body's centre of mass by COMOffset.
        var prop = new GameObject("Prop").AddComponent<TabsPropScript>();
        prop.COMOffset = new Vector3(0, 1, 0);
        prop.muscle = muscle.AddComponent<ConfigurableJoint>();
        Host.Wait(0.05f);
        Assert.Equal(new Vector3(0, 1, 0), body.centerOfMass);

        var hand = new GameObject("Hand").AddComponent<PropRoot>();
        // Picking up the prop sets the body back to the mass of 3 it had when the prop started;
        // dropping it does the same, whatever was assigned in between.
        body.mass = 10;
        hand.currentProp = prop;
        Assert.Equal(3, body.mass);
        body.mass = 7;
        hand.currentProp = null;
        Assert.Equal(3, body.mass);
    }

    [Fact]
    public void SmallHelpers_DoTheirOneThingWhereTheySit()
    {
        // Of these four systems, only AsChildOfCanvas needs no pixel correction; right-bottom
        // snapping holds for IgnoreAnchorsAndPivot but not ScreenSpacePixels.
        Assert.Equal(new[] { true, true, false, true }, new[] { CoordinateSystem.IgnoreAnchorsAndPivot, CoordinateSystem.IgnoreAnchorsAndPivotNormalized,
            CoordinateSystem.AsChildOfCanvas, CoordinateSystem.ScreenSpacePixels }.Select(c => c.NeedsPixelCorrection()));
        Assert.Equal(new[] { true, false }, new[] { CoordinateSystem.IgnoreAnchorsAndPivot, CoordinateSystem.ScreenSpacePixels }.Select(c => c.SnapRightBottom()));

        var zone = new GameObject("Zone", typeof(RectTransform)).AddComponent<InputZone>();
        zone.transform.position = new Vector3(100, 50, 0);
        // Axis is the press position minus the zone's position: (130, 40) - (100, 50) = (30, -10).
        // Pointer up, even with a null event, sets it back to zero.
        zone.OnPointerDown(new PointerEventData(EventSystem.current) { pressPosition = new Vector2(130, 40) });
        Assert.Equal(new Vector2(30, -10), zone.Axis);
        zone.OnPointerUp(null);
        Assert.Equal(Vector2.zero, zone.Axis);

        // Startup sets an 8-pixel drag threshold and a 60 fps target frame rate.
        Assert.Equal(8, EventSystem.current.pixelDragThreshold);
        Assert.Equal(60, Application.targetFrameRate);
        // DebugLayer copies its object's layer into DbgLayer once a frame has passed.
        var layered = new GameObject("Layered") { layer = 5 }.AddComponent<DebugLayer>();
        Host.Wait(0.05f);
        Assert.Equal(5, layered.DbgLayer);
    }

    /// <summary>
    /// Records the name of every object that starts colliding with the object it is attached to, in
    /// order and with repeats.
    /// </summary>
    private class CollisionProbe : MonoBehaviour
    {
        public readonly List<string> Hits = new List<string>();

        private void OnCollisionEnter(Collision collision)
        {
            Hits.Add(collision.gameObject.name);
        }
    }
}
