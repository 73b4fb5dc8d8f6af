/*
 * Exercises the game's rules through scenes and components on a GameTest host. Each test loads a
 * scene or builds bare objects, drives it with UI clicks, placements and timed waits, then checks
 * the stored levels, on-screen text, colours and component state. The tests assume they begin with
 * no unlocked levels, and several expect the level list to be 101 entries numbered 0 to 100. The
 * private helpers at the end share the steps the tests repeat: loading before the first update,
 * checking entry colours, starting a battle, wiping out one side, building units from parts and
 * reading projectile angles from the host log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Levels;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and error paths the game's jobs rest on: saves, unlocks, refusals, outcomes, damage, time and ads.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SavedLevels_AreRebuiltFromBadDataAndReportTheHighestUnlock()
    {
        // Reading the list on empty storage builds levels 0 to 100 and saves them, which is why
        // the stored string already holds "Number":100 and no unlocked flag.
        Assert.Equal(101, GameStorageManager.AllLevelsModels.Count);
        var fresh = PlayerPrefs.GetString(Consts.PlayerPrefs.LevelsKey);
        Assert.Contains("\"Number\":100", fresh);
        Assert.DoesNotContain("true", fresh);
        Assert.Equal(Enumerable.Range(0, 101), GameStorageManager.AllLevelsModels.Select(l => l.Number));

        // Both inputs are rejected: one is not JSON, the other parses but holds only two entries.
        // Either way the list is rebuilt as 101 locked levels and the stored text is reset to the
        // fresh save.
        foreach (var bad in new[] { "{not json", "[{\"IsUnlocked\":true,\"Number\":0},{\"IsUnlocked\":true,\"Number\":1}]" })
        {
            PlayerPrefs.SetString(Consts.PlayerPrefs.LevelsKey, bad);
            var levels = GameStorageManager.AllLevelsModels;
            Assert.Equal(101, levels.Count);
            Assert.All(levels, l => Assert.False(l.IsUnlocked));
            Assert.Equal(fresh, PlayerPrefs.GetString(Consts.PlayerPrefs.LevelsKey));
        }

        // With nothing unlocked, the highest unlock reads as 0, not -1.
        Assert.Equal(0, GameStorageManager.MaxUnlockedLevel());
        // Numbers outside 0 to 100 change nothing, so the stored text still equals the fresh save.
        GameStorageManager.UnlockLevel(101);
        GameStorageManager.UnlockLevel(-1);
        Assert.Equal(fresh, PlayerPrefs.GetString(Consts.PlayerPrefs.LevelsKey));

        // Unlocking 7 and then 3 keeps 7 as the highest, and level 4 stays locked, so an unlock
        // does not open the levels below it.
        GameStorageManager.UnlockLevel(7);
        GameStorageManager.UnlockLevel(3);
        Assert.Equal(7, GameStorageManager.MaxUnlockedLevel());
        Assert.True(GameStorageManager.IsLevelUnlocked(7));
        Assert.True(GameStorageManager.IsLevelUnlocked(3));
        Assert.False(GameStorageManager.IsLevelUnlocked(4));
        Assert.False(GameStorageManager.IsLevelUnlocked(101));
    }

    [Fact]
    public void UnitEntries_OpenByLevelByForceOrOnCustomBattleByTheNextLevelToPlay()
    {
        // Open entries are drawn white and locked ones grey (see AssertOpen and AssertLocked).
        Load("Level0");
        AssertOpen("Swordsman", "Archer");
        AssertLocked("Mage", "Cannon");

        // Loading before start leaves room to set the force flag before the entries are coloured,
        // and the short wait lets them refresh.
        LoadBeforeStart("Level0");
        All<UnitDeploymentManager>().Single().ForceUnitAvailiable = true;
        Host.Wait(0.1f);
        AssertOpen("Mage", "Cannon");

        Load("CustomBattle");
        AssertOpen("Swordsman", "Archer");
        AssertLocked("Mage");

        // In a level scene the entries follow that scene's number, so Level2 keeps ChickenThrower
        // locked even with level 3 unlocked. In CustomBattle they follow unlock progress, and
        // clicking a locked entry names the level it needs.
        GameStorageManager.UnlockLevel(3);
        Load("Level2");
        AssertOpen("Mage");
        AssertLocked("ChickenThrower");
        Load("CustomBattle");
        AssertOpen("Mage", "ChickenThrower", "Bomber");
        AssertLocked("Cannon");
        Do("click Cannon");
        Assert.Equal("Unlock level 5 to place unit", TextOf("Message"));
    }

    [Fact]
    public void Placement_IsRefusedWithoutEnoughCashOrUnitsLeft()
    {
        // With 100 cash the Archer is refused and the Swordsman accepted, and the drop to 0 shows
        // it costs 100.
        LoadBeforeStart("Level0");
        All<LevelConfiguration>().Single().LevelCash = 100;
        Host.Wait(0.1f);
        Place("Archer", -4, -6);
        Assert.Empty(All<UnitDeploymentMark>());
        Assert.Equal("Cash: 100", TextOf("Cash1"));
        Assert.Equal("Units left : 5", TextOf("Units1"));
        Place("Swordsman", 0, -6);
        Assert.Single(All<UnitDeploymentMark>());
        Assert.Equal("Cash: 0", TextOf("Cash1"));

        // With one unit allowed the second Swordsman is refused. The remaining 300 means a default
        // of 400 less the 100 for the one placed unit.
        LoadBeforeStart("Level0");
        All<LevelConfiguration>().Single().MaxUnitCount = 1;
        Host.Wait(0.1f);
        Place("Swordsman", -4, -6, 4, -6);
        Assert.Single(All<UnitDeploymentMark>());
        Assert.Equal("Cash: 300", TextOf("Cash1"));
        Assert.Equal("Units left : 0", TextOf("Units1"));
    }

    [Fact]
    public void CustomBattle_StartsOnlyWithUnitsOnBothSides()
    {
        Load("CustomBattle");
        var game = All<GameManager>().Single();
        // Placing at z = -6 fills one side and z = 6 the other, and the battle starts only when
        // both have a unit.
        Place("Swordsman", 0, -6);
        Do("click StartBattle");
        Assert.Equal("Place at least one team unit to start battle", TextOf("Message"));
        Assert.Equal(GameStateEnum.Deployment, game.GameState);

        // The 2.1-second wait outlasts the earlier message, so the check that follows sees that
        // placing a unit shows nothing by itself.
        Do("click DeleteAll", "wait 2.1");
        Place("Swordsman", 0, 6);
        Assert.False(Shown("Message"));
        Do("click StartBattle");
        Assert.Equal("Place at least one team unit to start battle", TextOf("Message"));
        Assert.Equal(GameStateEnum.Deployment, game.GameState);

        Place("Swordsman", 0, -6);
        Do("click StartBattle");
        Assert.Equal(GameStateEnum.Battle, game.GameState);
        Assert.True(Shown("PauseButton"));
    }

    [Fact]
    public void Battle_EndsInDefeatOrStalemateAndOffersTheAdOnlyForLockedLevelsAboveZero()
    {
        // Side 1 is the player's side at z = -6, so killing it is a defeat. The title is still
        // hidden at 1.4 seconds and shown by 1.6.
        Battle("Level0", 0, -6);
        Kill(1);
        Host.Wait(1.4f);
        Assert.False(Shown("EndTitle"));
        Host.Wait(0.2f);
        Assert.Equal("DEFEAT!", TextOf("EndTitle"));
        // Level 0 never offers the ad or a continue button after a defeat.
        Assert.False(Shown("UnlockForAd"));
        Assert.False(Shown("EndContinue"));
        // Killing the other side as well leaves no units on either side, and the title changes to
        // a stalemate.
        Kill(2);
        Host.Wait(1.6f);
        Assert.Equal("STALEMATE", TextOf("EndTitle"));

        // Level 1 is still locked, so its defeat offers the ad. Once it is unlocked, the same
        // defeat does not.
        Battle("Level1", 0, -6);
        Kill(1);
        Host.Wait(1.6f);
        Assert.Equal("DEFEAT!", TextOf("EndTitle"));
        Assert.True(Shown("UnlockForAd"));

        GameStorageManager.UnlockLevel(1);
        Battle("Level1", 0, -6);
        Kill(1);
        Host.Wait(1.6f);
        Assert.Equal("DEFEAT!", TextOf("EndTitle"));
        Assert.False(Shown("UnlockForAd"));
    }

    [Fact]
    public void CustomBattle_EndTitleNamesTheWinningTeam()
    {
        // Side 1 is blue and side 2 red, so the survivor's colour is named.
        foreach (var (loser, title) in new[] { (2, "TEAM BLUE WINS !"), (1, "TEAM RED WINS !") })
        {
            Battle("CustomBattle", 0, -6, 0, 6);
            Kill(loser);
            Host.Wait(1.6f);
            Assert.Equal(title, TextOf("EndTitle"));
            Assert.False(Shown("EndContinue"));
            Assert.False(Shown("UnlockForAd"));
        }
        // Custom battle outcomes unlock nothing, not even level 0.
        Assert.Equal(0, GameStorageManager.MaxUnlockedLevel());
        Assert.False(GameStorageManager.IsLevelUnlocked(0));
    }

    [Fact]
    public void Health_PartBreaksOnlyBelowZeroOnceAndUnitDiesAtZero()
    {
        // A part with 10 health survives a hit of exactly 10 at 0. It breaks only when health goes
        // below zero, fires the destroyed event once, and then ignores further hits without
        // raising any events.
        var part = new GameObject("Part").AddComponent<ElementHealth>();
        part.Configure(10);
        int hits = 0, destroyed = 0;
        part.TakeDamage += (e, d) => hits++;
        part.ElementDestoyed += e => destroyed++;
        part.Hit(10);
        Assert.Equal((0, false, 1, 0), (part.Health, part.IsDestoyed, hits, destroyed));
        part.Hit(1);
        Assert.Equal((-1, true, 2, 1), (part.Health, part.IsDestoyed, hits, destroyed));
        part.Hit(5);
        Assert.Equal((-1, true, 2, 1), (part.Health, part.IsDestoyed, hits, destroyed));

        // Unit health stays alive after 99 damage and reaches 0 after one more. Further damage
        // does not push it below 0, but DrainHp sets -1.
        var health = new GameObject("Unit").AddComponent<Health>();
        health.ApplyDamage(99);
        Assert.True(health.Alive);
        health.ApplyDamage(1);
        Assert.Equal(0, health.Hp);
        Assert.False(health.Alive);
        health.ApplyDamage(5);
        Assert.Equal(0, health.Hp);
        health.DrainHp();
        Assert.Equal(-1, health.Hp);

        // DrainHp goes straight to -1 from any start value, here 30.
        var living = new GameObject("Living").AddComponent<Health>();
        living.StartHp = 30;
        living.DrainHp();
        Assert.Equal(-1, living.Hp);
        Assert.False(living.Alive);
    }

    [Fact]
    public void Exploder_HitsEachUnitOnceAtItsNearestPartWithLinearFallOff()
    {
        // The near unit's parts sit 2 and 4 from the bomb, the far unit 3 away, and the outside
        // unit 9 away with a collider reaching to 7.
        var near = MakeUnit(new Vector3(0, 0, 2), new Vector3(0, 0, 4));
        var far = MakeUnit(new Vector3(3, 0, 0));
        var outside = MakeUnit(new Vector3(-9, 0, 0));
        outside[0].GetComponent<SphereCollider>().radius = 2;
        var bomb = new GameObject("Bomb").AddComponent<Exploder>();

        // The results match 99 × (1 − d/8) by centre distance with the fraction dropped. At d = 2
        // that gives 74.25, so 74 and 926 left; at d = 3 it gives 61.875, so 61 and 939 left. The
        // part at 4 is untouched because only each unit's nearest part is hit, and the outside
        // unit is untouched despite its wide collider.
        bomb.Explode(8, 99, false, 0, false);
        Assert.Equal(new[] { 926, 1000 }, near.Select(p => p.Health));
        Assert.Equal(939, far[0].Health);
        Assert.Equal(1000, outside[0].Health);

        // A second Explode on the same bomb changes no health.
        bomb.Explode(8, 99, false, 0, false);
        Assert.Equal(new[] { 926, 1000 }, near.Select(p => p.Health));
        Assert.Equal(939, far[0].Health);
    }

    [Fact]
    public void TimeSteps_StopAtFullSpeedAndAtPause()
    {
        Battle("Level0", 0, -6);
        Assert.Equal("Time 1.00", TextOf("Speed"));
        Assert.False(Get<Button>("SpeedUp").interactable);
        Assert.True(Get<Button>("SpeedDown").interactable);

        // Five steps down from 1.00 reach Pause, which sets the time scale to 0 and disables
        // further slowing.
        Do("click SpeedDown", "click SpeedDown", "click SpeedDown", "click SpeedDown", "click SpeedDown");
        Assert.Equal("Pause", TextOf("Speed"));
        Assert.False(Get<Button>("SpeedDown").interactable);
        Assert.True(Get<Button>("SpeedUp").interactable);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void LevelNumber_IsReadFromTheSceneName()
    {
        // Scenes whose names do not start with Level give -1. For LevelN the rest of the name is
        // parsed as an integer, so a trailing letter throws.
        Assert.Equal(-1, LevelInfo.GetCurrentLevel());
        Load("Level12");
        Assert.Equal(12, LevelInfo.GetCurrentLevel());
        Load("CustomBattle");
        Assert.Equal(-1, LevelInfo.GetCurrentLevel());
        Load("Level12b");
        Assert.Equal("Level12b", Scene);
        Assert.Throws<FormatException>(() => LevelInfo.GetCurrentLevel());
    }

    [Fact]
    public void Easings_FollowTheirCurvesAndFallBackToLinear()
    {
        // The values fit a cubic: t³ for ease-in, 1 − (1 − t)³ for ease-out, and 4t³ below one
        // half for ease-in-out, mirrored above it.
        Assert.Equal(0.125f, Easings.EaseIn(0.5f));
        Assert.Equal(0.875f, Easings.EaseOut(0.5f));
        Assert.Equal(0.0625f, Easings.EaseInOut(0.25f));
        Assert.Equal(0.5f, Easings.EaseInOut(0.5f));
        Assert.Equal(0.9375f, Easings.EaseInOut(0.75f));
        Assert.Equal(0.3f, Easings.EaseLinear(0.3f));
        foreach (var ease in new Func<float, float>[] { Easings.EaseIn, Easings.EaseOut, Easings.EaseInOut, Easings.EaseLinear })
        {
            Assert.Equal(0f, ease(0f));
            Assert.Equal(1f, ease(1f));
        }

        // The enum picks the curve: 0.25³ = 0.015625 and 1 − 0.75³ = 0.578125. An undefined value
        // falls back to linear.
        Assert.Equal(0.25f, Easings.CalculateEasingType(0.25f, MoverDetailsEasingType.Linear));
        Assert.Equal(0.015625f, Easings.CalculateEasingType(0.25f, MoverDetailsEasingType.EaseIn));
        Assert.Equal(0.578125f, Easings.CalculateEasingType(0.25f, MoverDetailsEasingType.EaseOut));
        Assert.Equal(0.0625f, Easings.CalculateEasingType(0.25f, MoverDetailsEasingType.EaseInOut));
        Assert.Equal(0.25f, Easings.CalculateEasingType(0.25f, (MoverDetailsEasingType)9));
    }

    [Fact]
    public void ProjectileThrower_FansABurstOneShotAtATimeAndRestartsOnFire()
    {
        var shot = new GameObject("Shot");
        shot.AddComponent<Rigidbody>().useGravity = false;
        shot.AddComponent<ProjectileScript>();
        shot.AsPrefab();
        var thrower = new GameObject("Thrower").AddComponent<ProjectileThrower>();
        thrower.FireMark = thrower.transform;
        thrower.ProjectilePrefab = shot.transform;
        thrower.ProjectileCount = 5;

        // A burst of 5 fans from -5 in steps of 2 degrees. Each Angles call drains the log, so the
        // second read shows only the new shot.
        thrower.Fire(new List<Collider>(), 1);
        Host.Wait(0.15f);
        Assert.Equal(new[] { -5f }, Angles());
        Host.Wait(0.1f);
        Assert.Equal(new[] { -3f }, Angles());

        // Firing again mid-burst restarts it from -5, and no shot is logged within the first 0.08
        // seconds.
        thrower.Fire(new List<Collider>(), 1);
        Host.Wait(0.08f);
        Assert.Empty(Angles());
        Host.Wait(0.5f);
        Assert.Equal(new[] { -5f, -3f, -1f, 1f, 3f }, Angles());
        Assert.Equal(7, All<ProjectileScript>().Length);
        Assert.False(thrower.IsFiring);
    }

    [Fact]
    public void MessageBox_ColoursEachTypeAndFallsBackToNotification()
    {
        // Undefined types fall back to white, the same as a notification.
        var expected = new[]
        {
            (MessageTypeEnum.Warning, Color.yellow), (MessageTypeEnum.Nofication, Color.white),
            (MessageTypeEnum.Error, Color.red), ((MessageTypeEnum)7, Color.white)
        };
        foreach (var (type, colour) in expected)
        {
            MessageBoxUI.ShowMessage(type.ToString(), type);
            Assert.Equal(type.ToString(), TextOf("Message"));
            Assert.Equal(colour, Get<Text>("Message").color);
        }
    }

    [Fact]
    public void AdUnlock_NeedsAReadyAndFinishedAd()
    {
        Battle("Level1", 0, -6);
        Kill(1);
        Host.Wait(1.6f);

        // Clicking without a ready ad only reports that it is not loaded.
        Do("click UnlockForAd");
        Assert.Equal("Ads is not loaded!. Try again in a moment", TextOf("Message"));
        // Each MakeReadyForTest call sets the result of the next ad. A skipped or failed ad leaves
        // the level locked and the ad button shown.
        Advertisement.MakeReadyForTest("rewardedVideo", ShowResult.Skipped);
        Do("click UnlockForAd");
        Assert.Equal("Ad skipped. Level is still locked", TextOf("Message"));
        Advertisement.MakeReadyForTest("rewardedVideo", ShowResult.Failed);
        Do("click UnlockForAd");
        Assert.Equal("There is and error during ad playback. Try again in a moment", TextOf("Message"));
        Assert.False(GameStorageManager.IsLevelUnlocked(1));
        Assert.True(Shown("UnlockForAd"));
        Assert.False(Shown("EndContinue"));

        // Only a finished ad unlocks the level, hides the ad button and shows continue.
        Advertisement.MakeReadyForTest("rewardedVideo", ShowResult.Finished);
        Do("click UnlockForAd");
        Assert.Equal("The ad was successfully shown. Level Unlocked", TextOf("Message"));
        Assert.True(GameStorageManager.IsLevelUnlocked(1));
        Assert.False(Shown("UnlockForAd"));
        Assert.True(Shown("EndContinue"));
    }

    /// <summary>
    /// Runs exactly one frame so scene components can be changed before the later waits let them
    /// act.
    /// </summary>
    private static void LoadBeforeStart(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.RunFrame(Host.FrameTime);
    }

    private static void AssertOpen(params string[] entries)
    {
        foreach (var entry in entries) Assert.Equal(Color.white, Get<Image>(entry).color);
    }

    private static void AssertLocked(params string[] entries)
    {
        foreach (var entry in entries) Assert.Equal(Color.grey, Get<Image>(entry).color);
    }

    /// <summary>
    /// The points are x, z pairs, and each pair places one Swordsman.
    /// </summary>
    private static void Battle(string scene, params float[] points)
    {
        Load(scene);
        Place("Swordsman", points);
        Do("click StartBattle");
    }

    /// <summary>
    /// A hit of 1000 on the first health part under each unit of the side is enough to end it in
    /// these scenes.
    /// </summary>
    private static void Kill(int side)
    {
        foreach (var unit in All<UnitMark>().Where(m => m.Side == side)) unit.GetComponentInChildren<ElementHealth>().Hit(1000);
    }

    /// <summary>
    /// Parts are returned in the order of the given positions, each with a 0.3 sphere collider and
    /// 1000 health under one UnitMark root.
    /// </summary>
    private static ElementHealth[] MakeUnit(params Vector3[] parts)
    {
        var root = new GameObject("Unit");
        root.AddComponent<UnitMark>();
        return parts.Select(at =>
        {
            var part = new GameObject("Part");
            part.transform.SetParent(root.transform, false);
            part.transform.localPosition = at;
            part.AddComponent<SphereCollider>().radius = 0.3f;
            var element = part.AddComponent<ElementHealth>();
            element.Configure(1000);
            return element;
        }).ToArray();
    }

    /// <summary>
    /// Only log lines with the prefix are parsed, and each read drains the host log.
    /// </summary>
    private static float[] Angles()
    {
        const string prefix = "Projectile angle: ";
        return Host.TakeLog().Where(l => l.StartsWith(prefix)).Select(l => float.Parse(l.Substring(prefix.Length))).ToArray();
    }
}
