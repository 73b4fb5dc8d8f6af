/*
 * A single scene instance owns caches that the static methods use for singleton objects and for
 * component lookups keyed by Transform and type. Each method locks that instance and searches its
 * list linearly by instance ID and type. On a miss it queries Unity and stores only non-empty
 * results, so failed lookups search again on the next call. Entries are only ever added, so
 * components added or removed later are not seen for a Transform and type already cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScriptManager : MonoBehaviour
{
    private static ScriptManager _current;

    private readonly List<ComponentCacheEntry> _componentsOwnesCacheSelf = new List<ComponentCacheEntry>();
    private readonly List<ComponentCacheEntry> _componentsOwnesCacheSelfChild = new List<ComponentCacheEntry>();

    private readonly List<ComponentCacheEntryMultiple> _componentsOwnesCacheSelfMulti = new List<ComponentCacheEntryMultiple>();
    private readonly List<ComponentCacheEntryMultiple> _componentsOwnesCacheSelfChildMulti = new List<ComponentCacheEntryMultiple>();

    /// <summary>
    /// Falls back to a scene search when no instance has run Start yet or the last one was
    /// destroyed.
    /// </summary>
    private static ScriptManager Current
    {
        get
        {
            return _current ?? (_current = FindObjectOfType<ScriptManager>());
        }
    }

    void Start()
    {
        // If several instances exist, the last one to run Start becomes the one used.
        _current = this;
    }

    private void OnDestroy()
    {
        // Clearing only when this is the active instance keeps a destroyed second instance from
        // dropping the active one.
        if (_current == this)
        {
            _current = null;
        }
    }

    /// <summary>
    /// Holds objects of any type; OfType&lt;T&gt; returns the first one assignable to T, so asking
    /// for a base type can return a cached derived object.
    /// </summary>
    private readonly List<UnityEngine.Object> _cache = new List<UnityEngine.Object>();

    public static T GetSingletonScript<T>()
        where T : UnityEngine.Object
    {
        if (Current == null)
        {
            Debug.LogWarning("No ScriptManager on scene !");
            // With no ScriptManager in the scene, this returns null and caches nothing.
            return default(T);
        }

        T cached;

        lock (Current)
        {
           cached = Current._cache.OfType<T>().FirstOrDefault();
        }

        if (cached != null)
        {
            return cached;
        }
       
        var findObjectOfType = FindObjectOfType<T>();

        // A failed search is not cached, so each later call searches the scene again.
        if (findObjectOfType == null)
        {
            return default(T);
        }

        lock (Current)
        {
            Current._cache.Add(findObjectOfType);
        }
        
        return findObjectOfType;
    }

    /// <summary>
    /// Cached per Transform and component type, so each Transform/T pair is looked up only once.
    /// </summary>
    public static T GetComponentSelf<T>(Transform transform)
        where T : Component
    {
        lock (Current)
        {
            var cached = Current._componentsOwnesCacheSelf.FirstOrDefault(x => x.Owner.GetInstanceID() == transform.GetInstanceID() && x.Type == typeof(T));

            if (cached == null)
            {
                var result = transform.GetComponent<T>();
                // A Transform without T is not cached and is queried again on every call.
                if (result == null)
                {
                    return default(T);
                }

                Current._componentsOwnesCacheSelf.Add(new ComponentCacheEntry(transform, result, typeof(T)));
                return result;
            }

            return (T)cached.CachedComponent;
        }
    }

    /// <summary>
    /// Checks the Transform itself first and then its children. This method has its own cache list,
    /// separate from GetComponentSelf, so the same pair can be stored in both.
    /// </summary>
    public static T GetComponentSelfChildren<T>(Transform transform)
        where T : Component
    {
        lock (Current)
        {
            var cached =
                Current._componentsOwnesCacheSelfChild.FirstOrDefault(
                    x => x.Owner.GetInstanceID() == transform.GetInstanceID() && x.Type == typeof(T));

            if (cached == null)
            {
                var result = transform.GetComponent<T>();
                if (result == null)
                {
                    result = transform.GetComponentInChildren<T>();
                }

                if (result == null)
                {
                    return default(T);
                }

                Current._componentsOwnesCacheSelfChild.Add(new ComponentCacheEntry(transform, result, typeof(T)));
                return result;
            }

            return (T)cached.CachedComponent;
        }
    }

    public static List<T> GetComponentsSelf<T>(Transform transform)
        where T : Component
    {
        lock (Current)
        {
            var cached =
                Current._componentsOwnesCacheSelfMulti.FirstOrDefault(
                    x => x.Owner.GetInstanceID() == transform.GetInstanceID() && x.Type == typeof(T));

            if (cached == null)
            {
                var result = transform.GetComponents<T>().ToList();

                if (result.Count == 0)
                {
                    // An empty result is not cached, and each call returns a new empty list.
                    return new List<T>();
                }

                // The cache stores a separate copy of the list, so changes a caller makes to the
                // returned list do not reach the cache.
                Current._componentsOwnesCacheSelfMulti.Add(new ComponentCacheEntryMultiple(transform, result.Select(x => (Component)x).ToList(), typeof(T)));
                return result;
            }

            // Each hit builds a new list, so callers can change it freely.
            return cached.CachedComponent.Select(x => (T)x).ToList();
        }
    }

    /// <summary>
    /// GetComponentsInChildren also includes the Transform itself, so the root's components are left
    /// out of it and each appears once in the result.
    /// </summary>
    public static List<T> GetComponentsSelfChildren<T>(Transform transform)
        where T : Component
    {
        lock (Current)
        {
            var cached =
                Current._componentsOwnesCacheSelfChildMulti.FirstOrDefault(
                    x => x.Owner.GetInstanceID() == transform.GetInstanceID() && x.Type == typeof(T));

            if (cached == null)
            {
                var result = transform.GetComponents<T>().ToList();
                // Except is a set operation, so it also drops duplicates. For example, if the root
                // has A and a child has B, GetComponents gives [A], the children search gives [A,
                // B], Except leaves [B], and the result is [A, B].
                result.AddRange(transform.GetComponentsInChildren<T>().Except(result).ToList());

                if (result.Count == 0)
                {
                    return new List<T>();
                }

                Current._componentsOwnesCacheSelfChildMulti.Add(new ComponentCacheEntryMultiple(transform, result.Select(x => (Component)x).ToList(), typeof(T)));
                return result;
            }

            return cached.CachedComponent.Select(x => (T)x).ToList();
        }
    }
}
