using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of all projectiles. Damage is dealt only to the first body part it touches.
/// </summary>
public class ProjectileScript : MonoBehaviour
{
    public int Damage = 10;

    private bool _damageApplied;

    private Rigidbody _rigidbody;
    public Rigidbody Rigidbody
    {
        get { return this._rigidbody ?? (this._rigidbody = GetComponent<Rigidbody>()); }
    }

    private List<Collider> _colliders;
    public List<Collider> Colliders
    {
        get { return this._colliders ?? (this._colliders = GetComponentsInChildren<Collider>().ToList()); }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        this.TryApplyDamageOnCollision(collision);
    }

    protected void TryApplyDamageOnCollision(Collision collision)
    {
        if (this._damageApplied)
            return;

        var element = collision.transform.GetComponent<ElementHealth>();
        if (element == null)
            return;

        this._damageApplied = true;
        element.Hit(this.Damage);
    }
}
