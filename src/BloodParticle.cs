using UnityEngine;

/// <summary>
/// Scene holder for the blood effect prefab that body parts spawn when hit.
/// </summary>
public class BloodParticle : MonoBehaviour
{
    public static BloodParticle Instance { get; private set; }

    public GameObject BloodParticleGO;

    void Awake()
    {
        Instance = this;
    }
}
