/*
 * Base for projectiles that chase a Transform. It holds the target given by the shooter, the speed
 * and rotation settings that subclasses use, and a facing test.
 */
using UnityEngine;

public class HomingProjectile : ProjectileScript
{
    public float FrontAngle;
    public Transform Target { get; protected set; }
    public float Speed = 1;
    public float RotationSpeed = 1;

    public void AssignTarget(Transform target)
    {
        this.Target = target;
    }

    public bool IsFrontOfTarget
    {
        get
        {
            if (Target == null) return false;
            Vector3 targetDir = Target.position - transform.position;
            Vector3 forward = transform.forward;
            float angle = Vector3.Angle(targetDir, forward);
            // True when the angle to the target is under FrontAngle degrees; with FrontAngle 0 it
            // is always false.
            return angle < FrontAngle;
        }
    }
}
