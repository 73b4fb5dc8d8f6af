/*
 * Base panel behaviour with overridable show and destroy hooks; IsActive reflects the GameObject's
 * own active flag.
 */
using UnityEngine;

public class MonoPanel : MonoBehaviour, IPanel
{
    /// <summary>
    /// activeSelf is the object's own flag, so it stays true while a parent is inactive.
    /// </summary>
    public bool IsActive { get => gameObject.activeSelf;}

    public virtual void OnDestroy()
    {
        Debug.Log($"> it was destroyed");
    }

    public virtual void OnShow()
    {
    }
}
