/*
 * A homing projectile without gravity that slides to its target by transform, not by physics. It
 * is destroyed after ProjectileLifeTime or on its first collision, leaving an optional impact
 * effect for 1.5 seconds.
 */
using UnityEngine;

public class MagicProjectile : HomingProjectile
{
    public Transform HitImpactPrefab;
    public float ProjectileLifeTime = 2;

    private void Start()
    {
        Rigidbody.useGravity = false;
        Destroy(this.gameObject, ProjectileLifeTime);
    }

    void Update()
    {
        if (Target == null) return;
        MoveToward(Target);
    }

    public void MoveToward(Transform target)
    {
        // With Speed 5 at 60 fps the step is about 0.083 units, and MoveTowards never overshoots
        // the target position.
        var step = Time.deltaTime * Speed;
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, step);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // The base handling runs first, then the impact effect and removal.
        base.OnCollisionEnter(collision);
        if (HitImpactPrefab)
        {
            var hitImpact = Instantiate(HitImpactPrefab, this.transform.position, Quaternion.identity);
            Destroy(hitImpact.gameObject, 1.5f);
        }
        Destroy(this.gameObject);
    }
}
