using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cached components of a Transform, keyed by the owner and the requested component type.
/// </summary>
public class ComponentCacheEntryMultiple
{
    public ComponentCacheEntryMultiple(Transform owner, List<Component> cachedComponent, Type type)
    {
        this.Owner = owner;
        this.CachedComponent = cachedComponent;
        this.Type = type;
    }

    public Transform Owner { get; }
    public List<Component> CachedComponent { get; }
    public Type Type { get; }
}
