/*
 * Ranged form of the melee controller: it keeps target selection and facing, but walks toward the
 * enemy until within Range, then stands and fires when facing it and reloaded. A shot goes through
 * an optional ProjectileThrower, or spawns ProjectilePrefab at FireMark, jitters its rotation,
 * launches it, makes it ignore the shooter's colliders, and gives homing projectiles the current
 * enemy. A positive FireDelay triggers the fire animation first and launches after the delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RangedController : MeleeController
{
    public Animator Animator;

    public string FireAnimationName = "PunchTrigger";


    [Tooltip("Optional")]
    public ProjectileThrower ProjectileThrower;

    public float ReloadTime = 5;

    public Transform FireMark;
    public float Spread = 5;
    public float ProjectilePower = 10;
    public Transform ProjectilePrefab;
    private float _counter;

    public float FireDelay;

    private List<Collider> _allColliders;

    public List<Collider> AllColliders
    {
        get
        {
            // Colliders of the root and all its children are gathered once and cached for every
            // later shot.
            if (_allColliders == null)
            {
                _allColliders = transform.root.GetComponents<Collider>().ToList();
                _allColliders.AddRange(transform.root.GetComponentsInChildren<Collider>().ToList());
            }
            return _allColliders;
        }
    }

    protected override void Update()
    {
        if (!UnitBase.IsAlive) return;
        // The reload timer runs even with no enemy, so a unit can be ready the moment one appears.
        _counter += Time.deltaTime;

        var isReady = false;

        if (_counter > ReloadTime)
        {
            isReady = true;
            // Capped at ReloadTime: with ReloadTime 5, the unit becomes ready after 5 s, stays
            // ready each frame until it fires, then restarts from 0.
            _counter = ReloadTime;
        }

        if (Enemy == null)
        {
            IsMoving = false;
            IsAttacking = false;
            return;
        }
       
        var distance = Vector3.Distance(UnitBase.transform.position, Enemy.transform.position);
        // Unlike the melee version there is no move-and-attack zone; this Update only ever clears
        // IsAttacking.
        if (Range > distance)
        {
            IsMoving = false;
            if (IsInFrontOfTarget(Enemy.transform))
            {
                if (isReady)
                {
                    _counter = 0;
                    Fire();
                }
            }
           
        }
        else
        {
            IsMoving = true;
            IsAttacking = false;
            Move();
        }
      
        LookAt(Enemy.transform.position);
    }

    public void Fire()
    {
        if (FireDelay > 0)
        {
            StartCoroutine(FireCor());
        }
        else
        {
            FireProjectile();
        }
    }

    private IEnumerator FireCor()
    {
        PlayFireAnim();
        yield return new WaitForSeconds(FireDelay);
        // Enemy is read when the projectile launches, so a target change during FireDelay sends
        // the shot at the new enemy.
        FireProjectile();
    }

    private void PlayFireAnim()
    {
        if (Animator)
        {
            Animator.SetTrigger(FireAnimationName);
        }
    }
    private void FireProjectile()
    {
        if (this.ProjectileThrower)
        {
            // The thrower receives the shooter's colliders and ProjectilePower.
            this.ProjectileThrower.Fire(AllColliders,ProjectilePower);
        }
        else
        {
            var projectile = InstantiteProjectile();
            AddRandomRotation(projectile, Spread);
            ApplyForce(projectile, ProjectilePower);
            IgnoreCollisions(projectile, AllColliders );
            TryAssingTarget(projectile, Enemy != null ? Enemy.transform : null);
        }
    }


    private void TryAssingTarget(ProjectileScript projectileScript, Transform target)
    {
        if (target == null) return;
        var homingProjectile = projectileScript as HomingProjectile;
        // Non-homing projectiles are left without a target.
        if (homingProjectile == null) return;
        homingProjectile.AssignTarget(target);
    }


    private ProjectileScript InstantiteProjectile()
    {
        // Spawning with FireMark's rotation sets the launch direction.
        var projectile = Instantiate(ProjectilePrefab, FireMark.position, FireMark.rotation);
        return projectile.GetComponent<ProjectileScript>();
    }

    public void ApplyForce(ProjectileScript projectile, float force)
    {
        // VelocityChange ignores mass: power 10 gives 10 units per second along the projectile's
        // forward, which already includes the spread rotation.
        projectile.Rigidbody.AddForce(projectile.transform.forward * force, ForceMode.VelocityChange);
    }

    public void AddRandomRotation(ProjectileScript projectile, float spread)
    {
        var euler = projectile.transform.localEulerAngles;
        // Each axis shifts by its own random value between -spread and spread, so Spread 5 gives
        // up to 5 degrees either way.
        projectile.transform.localEulerAngles = new Vector3(euler.x + Random.Range(spread*-1, spread), euler.y + Random.Range(spread * -1, spread), euler.z + Random.Range(spread * -1, spread));
    }

    private void IgnoreCollisions(ProjectileScript projectile, List<Collider> colliders)
    {
        // Every projectile collider is paired with every shooter collider.
        projectile.Colliders.ForEach(x => colliders.ForEach(c => Physics.IgnoreCollision(x, c)));
    }
}
