using UnityEngine;

/// <summary>
/// Added to a unit placed during deployment, so it can be deleted and its price refunded to Side.
/// </summary>
public class UnitDeploymentMark : MonoBehaviour
{
    public Transform RootTransform;
    public int Side;
    public int Price;
}
