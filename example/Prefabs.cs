/*
 * Builds and caches the prefab templates that levels instantiate: six soldiers, what they fire,
 * and a shared explosion. Prefab looks a name up in the cache and otherwise builds it through
 * MakePrefab, which calls Prefab again for anything the template uses. So Archer first builds
 * Arrow, and Shell and Chicken first build Explosion. Soldiers share their body through Unit,
 * ranged fighters their gun setup through Ranged, and projectiles their Rigidbody through
 * Projectile; each of these takes a callback that adds the parts specific to that kind last. The
 * cache is emptied only by ClearPrefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Maps a name to its prefab root; the names are the MakePrefab cases, and the unit names equal
    /// the Names in LevelScene.
    /// </summary>
    private static readonly Dictionary<string, Transform> _prefabs = new Dictionary<string, Transform>();

    /// <summary>The prefabs of the units and of what they fire; made once and kept out of every scene.</summary>
    private static Transform Prefab(string name)
    {
        // Unity's truth test also fails on a destroyed object, so a cached prefab that was
        // destroyed is rebuilt rather than returned.
        if (_prefabs.TryGetValue(name, out var prefab) && prefab) return prefab;
        var root = MakePrefab(name);
        root.AsPrefab();
        // Stores the new root under its name, replacing any destroyed one, and returns its
        // transform.
        return _prefabs[name] = root.transform;
    }

    /// <summary>
    /// Each case returns a root with no parent; an unknown name throws ArgumentException.
    /// </summary>
    private static GameObject MakePrefab(string name)
    {
        switch (name)
        {
            case "Swordsman":
                return Unit(name, u =>
                {
                    var melee = u.AddComponent<MeleeController>();
                    melee.Range = 1.6f;
                    melee.AttackAndMoveRange = 3;
                    melee.RotationSpeed = 5;
                    // The arm sits at the shoulder, (0.35, 1.3, 0.2), with a kinematic body and a
                    // joint; the hand sits 0.3 forward on it.
                    var arm = Make("Arm", u, a =>
                    {
                        a.AddComponent<Rigidbody>().isKinematic = true;
                        a.AddComponent<ConfigurableJoint>();
                    }, new Vector3(0.35f, 1.3f, 0.2f));
                    var hand = Make("Hand", arm, h => h.AddComponent<RagdollJointConfiguratorHelper>(), new Vector3(0, 0, 0.3f));
                    // The weapon is a child of the unit, not of the hand, and WeaponPin ties it to
                    // the hand. Its blade collider runs from z 0 to 1.2 (centre 0.6, length 1.2).
                    Make("Weapon", u, w =>
                    {
                        var blade = w.AddComponent<BoxCollider>();
                        blade.center = new Vector3(0, 0, 0.6f);
                        blade.size = new Vector3(0.1f, 0.1f, 1.2f);
                        // 120 matches the Swordsman Damage listed in LevelScene's Units table, but
                        // the two are set separately.
                        w.AddComponent<WeaponBase>().Damage = 120;
                        w.AddComponent<WeaponPin>().PinTo = hand.transform;
                    });
                });
            case "Archer":
                // Archer: range 10, reload 2, power 15, spread 1; its fire mark is tilted -8
                // degrees about x.
                return Unit(name, u => Ranged(u, 10, 2, 15, 1, "Arrow", new Vector3(-8, 0, 0)));
            case "Mage":
                // Mage: range 8, reload 2.5, power 1, no spread, and a level fire mark.
                return Unit(name, u => Ranged(u, 8, 2.5f, 1, 0, "MagicBolt", Vector3.zero));
            case "ChickenThrower":
                return Unit(name, u =>
                {
                    // No projectile name is passed, so the RangedController gets no
                    // ProjectilePrefab. Instead, a ProjectileThrower at the same fire mark throws
                    // three Chickens 0.2 s apart, at angles from -10 to 10.
                    var ranged = Ranged(u, 9, 3, 6, 0, null, Vector3.zero);
                    ranged.ProjectileThrower = u.AddComponent<ProjectileThrower>();
                    ranged.ProjectileThrower.FireMark = ranged.FireMark;
                    ranged.ProjectileThrower.ProjectilePrefab = Prefab("Chicken");
                    ranged.ProjectileThrower.ProjectileCount = 3;
                    ranged.ProjectileThrower.TimeBetweenProjectiled = 0.2f;
                    ranged.ProjectileThrower.MinFireAngle = -10;
                    ranged.ProjectileThrower.MaxFireAngle = 10;
                });
            case "Bomber":
                return Unit(name, u =>
                {
                    var melee = u.AddComponent<MeleeController>();
                    melee.MoveSpeed = 1.5f;
                    melee.Range = 1;
                    melee.AttackAndMoveRange = 2;
                    var bomb = u.AddComponent<ProximityBombScript>();
                    bomb.Range = 6;
                    bomb.Damage = 500;
                    bomb.TriggerDelay = 0.5f;
                    // The flare is made inactive at head height, 2.3 up. The bomb's range 6 and
                    // damage 500 match the Bomber entry in LevelScene.
                    bomb.FlareTransform = Make("Flare", u, null, new Vector3(0, 2.3f, 0), false).transform;
                    u.AddComponent<Exploder>().ExplosionPrefab = Prefab("Explosion");
                });
            // The cannon root is a plain object, not a Unit; only its Crew child is a soldier. The
            // crew is built as its own root, then reparented with its local values kept, 1.5 to
            // the side and 1.5 back.
            case "Cannon":
                var cannon = Make(name, null);
                var crew = Unit("Crew", c => c.AddComponent<CrewUnitController>().RotationSpeed = 5);
                crew.transform.SetParent(cannon.transform, false);
                crew.transform.localPosition = new Vector3(1.5f, 0, -1.5f);
                Make("Gun", cannon, g =>
                {
                    var gun = g.AddComponent<CannonScript>();
                    g.AddComponent<CannonAnimator>();
                    var body = g.AddComponent<BoxCollider>();
                    body.center = new Vector3(0, 0.5f, 0);
                    body.size = new Vector3(1, 1, 2);
                    gun.RotationSpeed = 30;
                    gun.RealoadTime = 2;
                    gun.FrontAngle = 10;
                    gun.ProjectilePower = 11;
                    gun.Spread = 2;
                    gun.FireDelay = 0.5f;
                    // The muzzle sits 1 up and 1.2 forward on the gun, pitched -30 degrees about
                    // x, and CrewPlace is 1.5 behind the gun. ConnectedUnit is the UnitMark that
                    // Unit added to the crew.
                    gun.FireMark = Make("Muzzle", g, m => m.transform.localRotation = Quaternion.Euler(-30, 0, 0), new Vector3(0, 1, 1.2f)).transform;
                    gun.UnitPlaceMark = Make("CrewPlace", g, null, new Vector3(0, 0, -1.5f)).transform;
                    gun.ConnectedUnit = crew.GetComponent<UnitMark>();
                    gun.ProjectilePrefab = Prefab("Shell");
                });
                return cannon;
            // The projectile damage values (arrow 40, bolt 35, chicken 30, shell 120) repeat those
            // in LevelScene's Units table and must be kept in step with it.
            case "Arrow":
                return Projectile(name, p =>
                {
                    p.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.6f);
                    var arrow = p.AddComponent<ProjectileArrow>();
                    arrow.CanBePinned = true;
                    arrow.Damage = 40;
                    p.AddComponent<SelfDestroyDecorator>().DestroyCheckOffSet = 1;
                });
            case "MagicBolt":
                return Projectile(name, p =>
                {
                    p.AddComponent<SphereCollider>().radius = 0.2f;
                    var bolt = p.AddComponent<MagicProjectile>();
                    bolt.Speed = 8;
                    bolt.Damage = 35;
                    bolt.ProjectileLifeTime = 3;
                    bolt.HitImpactPrefab = Prefab("Explosion");
                });
            case "Chicken":
                return Projectile(name, p =>
                {
                    // The Rigidbody fetched here was added by Projectile. Gravity is turned off,
                    // and the chicken gets its own side 1 UnitMark, Health and UnitBase, like a
                    // soldier.
                    p.GetComponent<Rigidbody>().useGravity = false;
                    p.AddComponent<SphereCollider>().radius = 0.25f;
                    p.AddComponent<UnitMark>().Side = 1;
                    p.AddComponent<Health>();
                    p.AddComponent<UnitBase>();
                    var chicken = p.AddComponent<ChickenProjectile>();
                    chicken.Speed = 20;
                    chicken.JumpDistance = 2;
                    chicken.FrontAngle = 30;
                    chicken.Damage = 30;
                    chicken.DieSplat = Prefab("Explosion");
                });
            case "Shell":
                return Projectile(name, p =>
                {
                    p.AddComponent<SphereCollider>().radius = 0.2f;
                    var shell = p.AddComponent<ExplodingProjectile>();
                    shell.InitExplodeOnContact = true;
                    shell.ExplosionRange = 3;
                    shell.Damage = 120;
                    p.AddComponent<Exploder>().ExplosionPrefab = Prefab("Explosion");
                });
            // Explosion is built with Make rather than Projectile, so it has no Rigidbody.
            case "Explosion":
                return Make(name, null, e =>
                {
                    e.AddComponent<ParticleSystem>();
                    e.AddComponent<SelfDestroyDecorator>().DestroyCheckOffSet = 1;
                });
            default:
                throw new ArgumentException("No prefab " + name);
        }
    }

    /// <summary>A soldier: side mark, health, a character collider, a body and a head that take hits, a skin.</summary>
    private static GameObject Unit(string name, Action<GameObject> kind)
    {
        // The body box spans y 0.1 to 1.7 and the head sphere 1.7 to 2.2, so they stack without
        // overlapping, and each gets ElementHealth 100. The character collider's centre is 1 up
        // with radius 0.4, and the Rigidbody is kinematic. The callback runs last, so it can use
        // any part added here.
        return Make(name, null, u =>
        {
            u.AddComponent<UnitMark>();
            u.AddComponent<Health>();
            u.AddComponent<UnitBase>();
            var character = u.AddComponent<CharacterController>();
            character.center = new Vector3(0, 1, 0);
            character.radius = 0.4f;
            u.AddComponent<Rigidbody>().isKinematic = true;
            u.AddComponent<RagdollManager>();
            var skin = u.AddComponent<UnitSideSkin>();
            skin.Side1Material = new Material("Blue");
            skin.Side2Material = new Material("Red");
            Make("Mesh", u, m => m.AddComponent<SkinnedMeshRenderer>());
            Make("Body", u, b =>
            {
                var box = b.AddComponent<BoxCollider>();
                box.center = new Vector3(0, 0.9f, 0);
                box.size = new Vector3(0.8f, 1.6f, 0.8f);
                b.AddComponent<ElementHealth>().Configure(100);
            });
            Make("Head", u, h =>
            {
                var sphere = h.AddComponent<SphereCollider>();
                sphere.center = new Vector3(0, 1.95f, 0);
                sphere.radius = 0.25f;
                h.AddComponent<ElementHealth>().Configure(100);
            });
            kind(u);
        });
    }

    /// <summary>
    /// Adds and returns a RangedController with the given range, reload time, power and spread,
    /// plus a fixed rotation speed of 5, a fire delay of 0.3 and a new Animator. Its FireMark sits
    /// 1.5 up and 0.6 forward, rotated by aim. A null projectile leaves ProjectilePrefab unset, so
    /// the caller must supply what it fires.
    /// </summary>
    private static RangedController Ranged(GameObject unit, float range, float reload, float power, float spread, string projectile, Vector3 aim)
    {
        var ranged = unit.AddComponent<RangedController>();
        ranged.Range = range;
        ranged.ReloadTime = reload;
        ranged.ProjectilePower = power;
        ranged.Spread = spread;
        ranged.RotationSpeed = 5;
        ranged.FireDelay = 0.3f;
        ranged.Animator = unit.AddComponent<Animator>();
        ranged.FireMark = Make("FireMark", unit, f => f.transform.localRotation = Quaternion.Euler(aim), new Vector3(0, 1.5f, 0.6f)).transform;
        if (projectile != null) ranged.ProjectilePrefab = Prefab(projectile);
        return ranged;
    }

    /// <summary>
    /// The Rigidbody is added before the callback runs, so the callback can fetch it, as Chicken
    /// does.
    /// </summary>
    private static GameObject Projectile(string name, Action<GameObject> kind)
    {
        return Make(name, null, p =>
        {
            p.AddComponent<Rigidbody>();
            Make("Mesh", p, m => m.AddComponent<MeshRenderer>());
            kind(p);
        });
    }
}
