/*
 * Drives a melee unit. A coroutine picks the closest enemy every 0.1 s during battle, and Update
 * uses the distance to choose between standing and attacking, attacking on a timer while walking,
 * or only walking, while turning toward the enemy each frame. Movement translates the unit along
 * its own forward axis, so it reaches the enemy only as LookAt turns it. IsMoving and IsAttacking
 * are outputs for other code to read.
 */
using System.Collections;
using UnityEngine;

public class MeleeController : MonoBehaviour
{
    public bool IsDebug;

    private float _moveAttackTimer;
    public float FrontAngle = 20;
    public float MoveSpeed = 1;
    public float RotationSpeed = 1;
    public float Range = 3;
    public float AttackAndMoveRange = 6;
    public float MoveAttackTimer = 1.3f;
    private UnitBase _unitBase;
    public bool IsMoving { get; protected set; }
    public bool IsAttacking { get; protected set; }

    public UnitBase UnitBase
    {
        get { return _unitBase ?? (_unitBase = GetComponent<UnitBase>()); }
    }

    public UnitMark Enemy { get; private set; }
    private CharacterController _characterController;

    public CharacterController CharacterController
    {
        get { return _characterController ?? (_characterController = GetComponent<CharacterController>()); }
    }

    private void Start()
    {
        StartCoroutine(UnitLoop());
        // The timer starts at MoveAttackTimer, so the first move-attack fires after a single
        // increment pushes it past that value.
        _moveAttackTimer = MoveAttackTimer;
    }

    protected virtual void Update()
    {
        if (!UnitBase.IsAlive) return;

        if (Enemy == null)
        {
            IsMoving = false;
            IsAttacking = false;
            return;
        }
        
        var distance = Vector3.Distance(UnitBase.transform.position, Enemy.transform.position);
        // With Range 3 and AttackAndMoveRange 6: an enemy 2 away means stand and attack if facing
        // it, 4 away means walk and attack about every 1.3 s, and 8 away means walk only.
        if (Range > distance)
        {
            IsMoving = false;
            IsAttacking = IsInFrontOfTarget(Enemy.transform);
        }
        else if (AttackAndMoveRange > distance)
        {
            IsMoving = true;
            // On the frame the timer fires, the unit does not move. Between attacks it keeps
            // walking and does not attack.
            if (_moveAttackTimer > MoveAttackTimer)
            {
                IsAttacking = IsInFrontOfTarget(Enemy.transform);
                _moveAttackTimer = 0;
            }
            else
            {
                IsAttacking = false;
                _moveAttackTimer += Time.deltaTime;
                Move();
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

    public void Move()
    {
        // Translate works in local space by default, so the unit moves the way it faces.
        transform.Translate(Vector3.forward * MoveSpeed * Time.deltaTime);
    }

    protected virtual IEnumerator UnitLoop()
    {
        while (true)
        {
            // Enemy is refreshed only during Battle; at other times the last Enemy is kept.
            if (UnitBase.GameManager.GameState == GameStateEnum.Battle)
            {
                RareUpdate();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    protected virtual void RareUpdate()
    {
        // Becomes null when there is no enemy, which makes Update clear both flags.
        Enemy = UnitBase.GetClosestEnemy();
    }

    public bool IsInFrontOfTarget(Transform target)
    {
        Vector3 targetDir = target.position - transform.position;
        Vector3 forward = transform.forward;
        float angle = Vector3.Angle(targetDir, forward);
        return angle < FrontAngle;
    }


    public void LookAt(Vector3 pos)
    {
        Vector3 relativePos = pos - transform.position;
        relativePos.Normalize();

        // Each frame turns a fraction RotationSpeed times deltaTime of the remaining angle; at
        // RotationSpeed 1 and 60 fps that is about 1/60.
        Quaternion rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(relativePos), RotationSpeed * Time.deltaTime);

        // Keeps only the yaw, so the unit stays upright when the target is higher or lower.
        rotation = Quaternion.Euler(new Vector3(0, rotation.eulerAngles.y, 0));
        transform.rotation = rotation;
    }
}
