/*
 * Aims and fires a crewed cannon at the nearest living enemy unit. A coroutine refreshes Enemy
 * every 0.1 s during the Battle state. Update turns the cannon toward that enemy and fires once
 * the reload timer has passed RealoadTime and the enemy lies within FrontAngle of the cannon's
 * forward axis. With a FireDelay, firing raises PrepareToFire, waits, then spawns the projectile;
 * without one it spawns at once, and each spawn raises Fired. When the connected unit's health
 * drops below zero, the crew is marked dead and Update stops doing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    public float RotationSpeed = 5f;
    public float RealoadTime = 5f;
    /// <summary>
    /// Seconds since the last shot. It starts at 0, so a new cannon waits a full reload before its
    /// first shot.
    /// </summary>
    private float _reloadTimeTimer = 0;

    public float FrontAngle = 20;

    public float ProjectilePower=100f;

    public Transform FireMark;

    public float Spread=30f;

    [HideInInspector]
    public bool CrewIsAlive = true;

    public event Action PrepareToFire;

    public event Action Fired;

    /// <summary>
    /// Czas miedzy oddaniem strzalu a wystrzeleniem pocisku
    /// </summary>
    public float FireDelay;

    public UnitMark ConnectedUnit;

    public UnitMark Enemy { get; private set; }

    public Transform UnitPlaceMark;

    private GameManager _gameManager;
    public GameManager GameManager
    {
        get
        {
            return this._gameManager ?? (_gameManager = FindObjectOfType<GameManager>());
        }
    }

    private UnitManager _unitManager;
    public UnitManager UnitManager
    {
        get
        {
            return this._unitManager ?? (_unitManager = FindObjectOfType<UnitManager>());
        }
    }

    private List<Collider> _colliders;
    /// <summary>
    /// Holds every collider under this object's root, gathered on first use. FireProjectile makes
    /// each projectile ignore all of them so it cannot hit its own cannon or crew.
    /// </summary>
    public List<Collider> Colliders
    {
        get
        {
            return this._colliders??(_colliders = transform.root.GetComponentsInChildren<Collider>().ToList());
        }
    }

    public Transform ProjectilePrefab;

    void Start()
    {
        ConnectedUnit.UnitBase.Health.HealthBelowZero += Health_HealthBelowZero;
        StartCoroutine(UnitLoop());

        // ConnectedUnit is expected to carry a CrewUnitController, which receives this cannon.
        ConnectedUnit.GetComponent<CrewUnitController>().Configure(this);

        GameManager.GameStateChanged += GameManager_GameStateChanged;
    }

    private void GameManager_GameStateChanged(GameStateEnum state)
    {
        // Any game state change restarts the reload, so the cannon waits a full RealoadTime after
        // entering or leaving battle.
        _reloadTimeTimer = 0;
    }

    void Health_HealthBelowZero(Health health)
    {
        CrewIsAlive = false;
    }

    void Update()
    {
        if (!CrewIsAlive)
            return;

        this._reloadTimeTimer += Time.deltaTime;
        // Caps the timer just above RealoadTime so it cannot keep growing while no target is in
        // front; with RealoadTime 5 it holds at 6.
        if (_reloadTimeTimer > RealoadTime)
            _reloadTimeTimer = RealoadTime + 1;

        // The timer is reset at the trigger moment, so with a FireDelay the next reload is counted
        // from the trigger, not from when the projectile leaves.
        if (this.Enemy != null && this.IsInFrontOfTarget(Enemy.transform) && this._reloadTimeTimer > RealoadTime)
        {
            this._reloadTimeTimer = 0;
            Fire();
        }

        // Turning runs every frame an enemy is set, whether or not a shot was fired, so the cannon
        // keeps tracking while it reloads.
        if (Enemy != null)
            LookAt(Enemy.transform.position);
    }

    public void Fire()
    {
        if (FireDelay > 0)
        {
            this.StartCoroutine(this.FireCor());
        }
        else
        {
            this.FireProjectile();
        }
    }

    IEnumerator FireCor()
    {
        // PrepareToFire is raised only on this delayed path. The immediate path in Fire skips it
        // and raises just Fired.
        if (this.PrepareToFire != null)
            this.PrepareToFire();

        yield return new WaitForSeconds(FireDelay);
        this.FireProjectile();
    }

    void FireProjectile()
    {
        var projectiles = InstantiteProjectile();
        // Collisions are unlinked before the projectile moves. Spread is applied before the force
        // so the velocity follows the randomised direction.
        this.IgnoreCollisions(projectiles, Colliders);
        AddRandomRotation(projectiles, this.Spread);
        ApplyForce(projectiles, this.ProjectilePower);

        if(Fired!=null)
            Fired();
    }

    /// <summary>
    /// GetComponentsInChildren includes the root itself, so the root's ProjectileScripts are left
    /// out of it and each script is listed once.
    /// </summary>
    private List<ProjectileScript> InstantiteProjectile()
    {
        var projectile = Instantiate(this.ProjectilePrefab, this.FireMark.position, this.FireMark.rotation);
        var ret=projectile.GetComponents<ProjectileScript>().ToList();
        ret.AddRange(projectile.GetComponentsInChildren<ProjectileScript>().Except(ret));
        return ret;
    }

    public void ApplyForce(List<ProjectileScript> projectiles,float force)
    {
        // VelocityChange ignores mass, so with ProjectilePower 100 each projectile gains 100 units
        // per second along its own forward axis.
        projectiles.ForEach(projectile=>
            projectile.Rigidbody.AddForce(projectile.transform.forward*force, ForceMode.VelocityChange));
    }


    public void AddRandomRotation(List<ProjectileScript> projectiles,float spread)
    {
        // Each axis gets an independent angle in [-spread, spread] degrees. It is multiplied on
        // the right, so it turns the projectile about its own local axes; with Spread 30 the aim
        // can deviate by up to 30 degrees per axis.
        projectiles.ForEach(projectile=>
            projectile.transform.rotation *= Quaternion.Euler(
                UnityEngine.Random.Range(spread * -1, spread),
                UnityEngine.Random.Range(spread * -1, spread),
                UnityEngine.Random.Range(spread * -1, spread))
            );
    }

    void IgnoreCollisions(List<ProjectileScript> projectiles, List<Collider> colliders)
    {
        // Calls IgnoreCollision for every pair of projectile collider and cannon collider; 2
        // projectile colliders and 10 cannon colliders give 20 calls.
        projectiles.ForEach(projectile => projectile.Colliders.ForEach(x =>
                {
                    colliders.ForEach(c => Physics.IgnoreCollision(x, c));
                }));
    }

    public void LookAt(Vector3 pos)
    {
        Vector3 vectorToTarget = pos - transform.position;
        vectorToTarget.Normalize();
        // RotateTowards turns by at most RotationSpeed * deltaTime degrees per frame; 5 degrees
        // per second at 60 fps is about 0.083 degrees per frame.
        var newRotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(vectorToTarget), this.RotationSpeed * Time.deltaTime);
        // Keeps only the yaw, so the cannon turns on the horizontal plane even when the target is
        // higher or lower.
        newRotation = Quaternion.Euler(new Vector3(0,newRotation.eulerAngles.y,0));
        transform.rotation = newRotation;
    }

    private IEnumerator UnitLoop()
    {
        while (true)
        {
            // Outside Battle, Enemy is not refreshed and keeps its last value.
            if (this.GameManager.GameState == GameStateEnum.Battle)
                RareUpdate();

            yield return new WaitForSeconds(0.1f);
        }
    }

    void RareUpdate()
    {
        this.Enemy = this.GetClosestEnemy();
    }

    public UnitMark GetClosestEnemy()
    {
        var allUnits = this.UnitManager.GetAllUnits();
        // Keeps units of another side that are alive and are not this object, then takes the
        // nearest by straight-line distance. It returns null when none is left.
        return allUnits.Where(x => x.Side != this.ConnectedUnit.Side && x.UnitBase.IsAlive && x.transform != this.transform).OrderBy(x => Vector3.Distance(this.transform.position, x.transform.position)).FirstOrDefault();
    }

    public bool IsInFrontOfTarget(Transform target)
    {
        Vector3 vectorToTarget = target.position - transform.position;

        Vector3 forward = transform.forward;

        // Vector3.Angle is unsigned and includes the vertical offset, so a target exactly 20
        // degrees off in any direction fails the default FrontAngle of 20.
        float angle = Vector3.Angle(vectorToTarget, forward);
        return angle < FrontAngle;
    }
}
