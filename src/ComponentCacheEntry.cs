using System;
using UnityEngine;

/// <summary>
/// One cached component of a Transform, keyed by the owner and the requested component type.
/// </summary>
public class ComponentCacheEntry
{
    public ComponentCacheEntry(Transform owner, Component cachedComponent, Type type)
    {
        this.Owner = owner;
        this.CachedComponent = cachedComponent;
        this.Type = type;
    }

    public Transform Owner { get; }
    public Component CachedComponent { get; }
    public Type Type { get; }
}
