/*
 * A homing projectile that retargets to the closest enemy every 0.1 s during battle, pushes itself
 * forward with physics force each fixed step, and leaps once when it is close to its target and
 * facing it. The leap, or a fallback scheduled at start, begins a delayed self-destruct that
 * spawns an optional splat effect and then destroys the object. SelfDestructTimer is the shared
 * state: once set, it ends the retarget loop and keeps the fallback from starting a second
 * countdown.
 */
using System.Collections;
using UnityEngine;

public class ChickenProjectile : HomingProjectile
{
    private UnitBase _unitBase;

    public float HitLifeTime = 1.5f;

    public float JumpDistance = 3;
    public float JumpForce = 100;
    private bool _isJumped;
    private Vector3 _eulerAngleVelocity;
	public Transform DieSplat;

    public bool SelfDestructTimer { get; private set; }

    private void Start()
    {
        StartCoroutine(UnitLoop());
        // Schedules CheckSelfDestruct through Helper.Wait with 8 as the delay argument, so a
        // chicken that never jumps is still removed.
        StartCoroutine(Helper.Wait(8, CheckSelfDestruct));
    }

    private void Update()
    {
    }

    private void CheckSelfDestruct()
    {
        // Skips when a countdown is already running, for example one started by a jump.
        if(SelfDestructTimer) return;
        StartCoroutine(SelfDestruct(HitLifeTime));
    }

    private void FixedUpdate()
    {
        if (Target == null) return;
        MoveTowardTarget(Target);
        LookAt(Target);
        // CheckCanJump returns false once _isJumped is set, so this branch and its countdown run
        // only once.
        if (CheckCanJump(Target))
        {
            Jump();
            StartCoroutine(SelfDestruct(HitLifeTime));
        }
    }

    private void MoveTowardTarget(Transform target)
    {
        Rigidbody.AddForce(transform.forward * Speed);
    }

    private void LookAt(Transform target)
    {
        // Aims two units above the target, so the forward force in MoveTowardTarget also lifts the
        // body.
        this.transform.LookAt(target.position + Vector3.up * 2);
    }

    private bool CheckCanJump(Transform target)
    {
        if (_isJumped) return false;
        if (target == null) return false;
        var isClose = Vector3.Distance(transform.position, target.position) < JumpDistance;
        // Example: with JumpDistance 3, a target 2.5 units away that lies within FrontAngle
        // triggers the jump.
        return isClose && IsFrontOfTarget;
    }

    private void Jump()
    {
        Debug.Log("Jump");
        Rigidbody.AddForce(transform.forward * JumpForce);
        _isJumped = true;
    }

    private IEnumerator SelfDestruct(float time)
    {
        // This is set before the wait, so UnitLoop stops and CheckSelfDestruct skips while the
        // delay runs.
        SelfDestructTimer = true;
        yield return new WaitForSeconds(time);
		if (DieSplat)
		{
            Debug.Log(" var splat = Instantiate(DieSplat,transform.position, Quaternion.identity);");

            var splat = Instantiate(DieSplat, transform.position, Quaternion.identity);
            var particleSystem = splat.GetComponent<ParticleSystem>();
            if (particleSystem)
            {
                particleSystem.Emit(20);
            }
            // The splat emits 20 particles and is removed after 2 seconds, independent of the
            // chicken's own destruction.
            Destroy(splat.gameObject,2);
		}
        Destroy(gameObject);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // Damage is handled by TryApplyDamageOnCollision instead of the base collision handler.
        TryApplyDamageOnCollision(collision);
    }

    public UnitBase UnitBase
    {
        get { return _unitBase ?? (_unitBase = GetComponent<UnitBase>()); }
    }

    protected virtual IEnumerator UnitLoop()
    {
        while (!SelfDestructTimer)
        {
            // Retargets only in the Battle state; the null checks let the loop idle when UnitBase
            // or its GameManager is missing.
            if (this.UnitBase != null && this.UnitBase.GameManager != null && this.UnitBase.GameManager.GameState == GameStateEnum.Battle)
            {
                RareUpdate();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    protected virtual void RareUpdate()
    {
        var closestEnemy = UnitBase.GetClosestEnemy();
        if (closestEnemy != null)
        {
            // When no enemy is found, the previous target is kept.
            Target = closestEnemy.transform;
        }
    }

}
