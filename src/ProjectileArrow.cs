/*
 * An arrow that, when CanBePinned is set and it hits an object with ElementHealth, sticks to that
 * object and then runs the base collision handling.
 */
using UnityEngine;

public class ProjectileArrow : ProjectileScript
{
    public bool CanBePinned = false;
    public bool DebugIsPinned = false;

    protected override void OnCollisionEnter(Collision collision)
    {
        var elementHealth = collision.transform.GetComponent<ElementHealth>();
        if (CanBePinned && elementHealth)
        {
            Pin(collision.transform);
        }
        base.OnCollisionEnter(collision);
    }

    private void Pin(Transform pinTo)
    {
        DebugIsPinned = true;
        // Removing the Rigidbody and colliders ends its physics, so as a child it follows the
        // pinned object.
        Destroy(this.Rigidbody);
        Colliders.ForEach(Destroy);
        this.transform.SetParent(pinTo);
    }
}
