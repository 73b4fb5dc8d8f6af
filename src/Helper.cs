using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Helper
{
    /// <summary>
    /// Runs action on each direct child. The children are copied first, so the action may destroy
    /// or reparent them.
    /// </summary>
    public static void EnumerateChildren(Transform transform, Action<Transform> action)
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }

        children.ForEach(action);
    }

    public static IEnumerator Wait(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
