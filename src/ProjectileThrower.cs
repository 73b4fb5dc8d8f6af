/*
 * Fires a timed burst of projectiles from FireMark, fanning them in yaw from MinFireAngle toward
 * MaxFireAngle. Fire restarts the burst coroutine, which waits between shots. It then spawns,
 * turns and launches each projectile, and unlinks it from the given colliders, one at a time.
 * IsFiring stays true until the burst completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileThrower : MonoBehaviour
{

    public Transform FireMark;

    public Transform ProjectilePrefab;

    public int ProjectileCount = 1;

    public float TimeBetweenProjectiled = 0.1f;

    public float MinFireAngle = - 5;

    public float MaxFireAngle = 5;

    public bool IsFiring { get; private set; }

    public void Fire(List<Collider> colliders,float projectileForce)
    {
        // A new call cancels any unfinished burst. IsFiring is set again right away, so it stays
        // true across the switch.
        this.StopAllCoroutines();
        IsFiring = true;
        StartCoroutine(FireCor(colliders, projectileForce));
    }

    private IEnumerator FireCor(List<Collider> colliders, float projectileForce)
    {
        int projectilesInBurst=ProjectileCount;
        int counter=0;

        while (projectilesInBurst> 0)
        {
            projectilesInBurst--;
            // The wait comes before each shot, so even the first projectile leaves
            // TimeBetweenProjectiled seconds after Fire.
            yield return new WaitForSeconds(TimeBetweenProjectiled);
            FireProjectile(colliders, projectileForce,counter,ProjectileCount);
            counter++;
        }
        IsFiring = false;
    }

    private void FireProjectile(List<Collider> colliders, float projectileForce,int counter,int totalProjectiles)
    {
        var projectile = this.InstantiteProjectile();
        var angle = this.GetAngle(MinFireAngle, MaxFireAngle, counter, totalProjectiles);
        Debug.Log("Projectile angle: " + angle);
        // Rotation comes before the force so the launch follows the fanned direction.
        this.ApplyRotation(projectile, angle);
        this.ApplyForce(projectile, projectileForce);
        this.IgnoreCollisions(projectile, colliders);
    }

    private float GetAngle(float minAngle, float maxAngle, int counter, int totalProjectiles)
    {
        // The counter runs from 0 to count - 1. With 5 projectiles between -5 and 5, the ratios
        // are 0, 0.2, 0.4, 0.6 and 0.8 and the angles -5, -3, -1, 1 and 3. A single projectile
        // gets MinFireAngle.
        var ratio = (float) counter/ totalProjectiles;
        
        return Mathf.Lerp(minAngle, maxAngle, ratio);
    }

    private ProjectileScript InstantiteProjectile()
    {
        var projectile = Instantiate(this.ProjectilePrefab, this.FireMark.position, this.FireMark.rotation);
        // Only a ProjectileScript on the spawned root is used; its Rigidbody and Colliders serve
        // the later steps.
        return projectile.GetComponent<ProjectileScript>();
    }

    public void ApplyForce(ProjectileScript projectile, float force)
    {
        // VelocityChange adds the value directly as velocity, independent of the projectile's
        // mass.
        projectile.Rigidbody.AddForce(
            projectile.transform.forward * force, 
            ForceMode.VelocityChange);
    }

    public void ApplyRotation(ProjectileScript projectile, float angle)
    {
        // Rotate works in local space by default, so the angle turns the projectile about its own
        // up axis relative to FireMark's rotation.
        projectile.transform.Rotate(new Vector3(0,angle,0));
    }


    public void AddRandomRotation(ProjectileScript projectile, float spread)
    {
        // Offsets each local Euler angle by an independent value in [-spread, spread] degrees.
        var curRotation = projectile.transform.localEulerAngles;

        projectile.transform.localEulerAngles = new Vector3(
            curRotation.x + Random.Range(spread * -1, spread),
            curRotation.y + Random.Range(spread * -1, spread),
            curRotation.z + Random.Range(spread * -1, spread));
    }

    void IgnoreCollisions(ProjectileScript projectile, List<Collider> colliders)
    {
        projectile.Colliders.ForEach(x =>
        {
            colliders.ForEach(c => Physics.IgnoreCollision(x, c));
        });
    }
}
