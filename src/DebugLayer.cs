/*
 * Copies the object's layer into a public field every frame, so the inspector shows its current
 * value.
 */
using UnityEngine;

public class DebugLayer : MonoBehaviour
{
    public int DbgLayer;

    void Update()
    {
        DbgLayer = this.gameObject.layer;
    }
}
