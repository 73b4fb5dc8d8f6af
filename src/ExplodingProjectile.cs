/*
 * A projectile that detonates through its Exploder after ExplosionDelay, using ExplosionRange and
 * the inherited Damage. The fuse starts at spawn, or at the first collision when
 * InitExplodeOnContact is set, and IsExploding keeps later collisions from starting extra fuses.
 */
using System.Collections;
using UnityEngine;

public class ExplodingProjectile : ProjectileScript
{
    public bool InitExplodeOnContact;
    public float ExplosionDelay;
    public float ExplosionRange = 5;
    public bool IsExploding { get; private set; }
    public bool IsExpoded { get; private set; }

    private Exploder _exploder;

    public Exploder Exploder
    {
        get { return _exploder ?? (_exploder = GetComponent<Exploder>()); }
    }

    private void Start()
    {
        // When cleared, the fuse starts at spawn, so ExplosionDelay counts from launch.
        if (!InitExplodeOnContact)
        {
            StartCoroutine(ExplodeCor());
        }
    }
	
    protected override void OnCollisionEnter(Collision collision)
    {
        if (!InitExplodeOnContact) return;
        lock (this)
        {
            // In contact mode, later collisions return here, so only the first contact starts the
            // countdown.
            if (IsExploding || IsExpoded) return;
            IsExploding = true;
        }
        StartCoroutine(ExplodeCor());
    }

    private IEnumerator ExplodeCor()
    {
        yield return new WaitForSeconds(ExplosionDelay);
        // Marked exploded just before the Exploder call.
        IsExpoded = true;
        Exploder.Explode(ExplosionRange, Damage, false, 0f, true);
    }
}
