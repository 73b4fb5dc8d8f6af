/*
 * Deals damage on contact, with a cooldown. Update counts time since the last hit.
 * OnCollisionEnter hits the struck object's ElementHealth with Damage only when the weapon is
 * enabled and reloaded, may hit that target, and the target is an enemy or friendly fire is on; it
 * then restarts the count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    /// <summary>
    /// Starts at 0, so a new weapon deals no damage until more than DamageTimeInterval seconds have
    /// passed.
    /// </summary>
    protected float DamageCounter;

    public bool Disabled = false;

    public bool CanHitWeapon;
    public bool CanFriendlyFire;

    private List<Collider> _weaponColliders;
    public List<Collider> WeaponColliders
    {
        get
        {
            if (this._weaponColliders == null)
            {
                this._weaponColliders = GetComponents<Collider>().ToList();
                this._weaponColliders.AddRange(GetComponentsInChildren<Collider>());
            }
            return this._weaponColliders;
        }
    }

    private UnitBase _unitBase;
    public UnitBase UnitBase
    {
        get
        {
            // Looked up from the root, so a weapon placed under a unit finds that unit's UnitBase.
            return this._unitBase ?? (this._unitBase = transform.root.GetComponentInChildren<UnitBase>());
        }
    }

    private Rigidbody _rigidbody;
    public Rigidbody Rigidbody
    {
        get { return this._rigidbody ?? (_rigidbody = GetComponent<Rigidbody>()); }
    }

    public int Damage = 100;

    protected float DamageTimeInterval = 5f;

    public bool Reloaded
    {
        get { return this.DamageCounter > this.DamageTimeInterval; }
    }

    protected virtual void Update()
    {
        this.DamageCounter += Time.deltaTime;
        // Capped at the interval plus 0.1 so the counter stays small while Reloaded remains true;
        // with the default 5 it holds at 5.1.
        if (this.DamageCounter > this.DamageTimeInterval)
            this.DamageCounter = this.DamageTimeInterval + 0.1f;
    }

    protected virtual void Disable()
    {
        if (Disabled)
            return;

        Disabled = true;
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (Disabled)
            return;

        var element = collision.transform.GetComponent<ElementHealth>();
        var weapon = collision.transform.GetComponent<WeaponBase>();

        if (element != null)
        {
            // A target that is itself a weapon is hit only when CanHitWeapon is set.
            if (weapon == null || this.CanHitWeapon)
            {
                // Without friendly fire, both sides must be known and differ; a missing UnitBase
                // or UnitMark on either side blocks the hit.
                if (this.CanFriendlyFire || (this.UnitBase != null && this.UnitBase.UnitMark != null && element.UnitMark != null && this.UnitBase.UnitMark.Side != element.UnitMark.Side))
                {
                    if (this.Reloaded)
                    {
                        element.Hit(this.Damage);
                        this.DamageCounter = 0;
                    }
                }
            }
        }
    }



}
