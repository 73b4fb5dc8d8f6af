/*
 * Destroys its object once the ElementHealth beside it reports damage that leaves health below
 * zero, spawning DestroyEffect first when one is set.
 */
using UnityEngine;

[RequireComponent(typeof(ElementHealth))]
public class ObjectDestoyScript : MonoBehaviour
{
    private ElementHealth _elementHealth;
    public ElementHealth ElementHealth
    {
        get
        {
            return this._elementHealth ?? (this._elementHealth = GetComponent<ElementHealth>());
        }
    }

    public Transform DestroyEffect;

    void Start()
    {
        ElementHealth.TakeDamage += ElementHealthTakeDamage;
    }

    private bool _isDestroyed;
    void ElementHealthTakeDamage(ElementHealth element, int damage)
    {
        lock (this)
        {
            if (_isDestroyed)
                return;
            // Health of exactly 0 does not count. The flag set next keeps a later hit in the same
            // frame from spawning a second effect before Destroy takes effect.
            if (element.Health >= 0)
                return;
            _isDestroyed = true;
            DestroyObject();
        }
    }

    void DestroyObject()
    {
        if (DestroyEffect)
            Instantiate(DestroyEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
