using UnityEngine;

/// <summary>
/// Finds where the pointer ray from a camera hits the scene.
/// </summary>
public static class ObjectPlacer
{
    public class PlacementPoint
    {
        public Vector3 Point;
        public Transform HitTransform;
    }

    /// <summary>
    /// Returns null when the ray under the mouse hits no collider.
    /// </summary>
    public static PlacementPoint GetPointOnMesh(Camera camera)
    {
        var ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            return new PlacementPoint { Point = hit.point, HitTransform = hit.transform };
        }

        return null;
    }
}
