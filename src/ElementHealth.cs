/*
 * Tracks the hit points of one body part and reports changes through events. Hit subtracts damage,
 * raises TakeDamage, and when health drops below zero marks the part destroyed and raises
 * ElementDestoyed, with DestroyElement deferred to the next Update. Disconnection spreads along
 * ConnectedElementHealth links, and each element raises its own ElementDisconnected once. UnitMark
 * and PuppetMaster are looked up from the root of the hierarchy and cached.
 */
using System;
using System.Runtime.CompilerServices;
using RootMotion.Dynamics;
using UnityEngine;

public class ElementHealth : MonoBehaviour
{
    public BodyPartTypeEnum BodyPartType { get; private set; }
    public event Action<ElementHealth,int> TakeDamage;
    public event Action<ElementHealth> ElementDestoyed;
    public event Action<ElementHealth> ElementDisconnected;

    public ElementHealth ConnectedElementHealth { get; set; }
    public bool IsDisconnected { get; private set; }
    public bool IsDestoyed { get; private set; }

    public void Hit(int damage)
    {
        // Hits after destruction are ignored, so the events stop with the destroying hit.
        if (IsDestoyed) return;
        Health -= damage;

        if (TakeDamage != null) TakeDamage(this, damage);

        // The check is strictly below zero: at Health 10, a hit of 10 leaves 0 and the part
        // survives, and a further hit of 1 gives -1 and destroys it.
        if (Health < 0)
        {
            MarkDestoyed();
            if (ElementDestoyed != null) ElementDestoyed(this);
        }

    }
    private bool _destroyOnUpdate = false;

    public void MarkDestoyed()
    {
        if (IsDestoyed) return;
        IsDestoyed = true;
        // The flag defers DestroyElement to the next Update call instead of running it inside the
        // hit.
        _destroyOnUpdate = true;
    }

    void Update()
    {
        if (!_destroyOnUpdate) return;
        _destroyOnUpdate = false;
        DestroyElement();
    }

    public void DestroyElement()
    {
    }

    public int MaxHealth;
    public int Health;

    private UnitMark _unitMark;

    private PuppetMaster _puppetMaster;
    public BodyPartTypeEnum DebugBodyPartTypeEnum;

    public UnitMark UnitMark
    {
        // Searches down from transform.root, so the first UnitMark anywhere in the unit's
        // hierarchy is used.
        get { return _unitMark ?? (_unitMark = transform.root.GetComponentInChildren<UnitMark>()); }
    }

    public PuppetMaster PuppetMaster
    {
        get { return _puppetMaster ?? (_puppetMaster = transform.root.GetComponentInChildren<PuppetMaster>()); }
    }

    public void MarkType(BodyPartTypeEnum type)
    {
        BodyPartType = type;
        DebugBodyPartTypeEnum = type;
    }

    public void Configure(int health)
    {
        Health = health;
        // Current and maximum health both start at the configured value.
        MaxHealth = health;
    }

    public void MarkDisconnected()
    {
        // This guard ends the chain, so a loop of connected elements stops instead of recursing
        // forever.
        if (IsDisconnected) return;
        IsDisconnected = true;
        if (ElementDisconnected != null) ElementDisconnected(this);
        if (ConnectedElementHealth != null) ConnectedElementHealth.MarkDisconnected();
    }

    private void ShowBlood()
    {
        var blood = Instantiate(BloodParticle.Instance.BloodParticleGO, transform.position, Quaternion.identity);
        Destroy(blood, 1f);
    }
}
