// Stand-in for third-party helpers the scripts name in the global namespace: EasyTween (UI tween), CollisionSphere and SuperCollisionType (SuperCharacterController).
using UnityEngine;

/// <summary>Opens (activates) or closes (deactivates) its target; the tween animation itself is not rendered here.</summary>
public class EasyTween : MonoBehaviour
{
    /// <summary>The object opened and closed; null means this component's own game object.</summary>
    public GameObject Target;

    private GameObject TargetObject { get { return Target ? Target : gameObject; } }

    public void OpenCloseObjectAnimation() { TargetObject.SetActive(!TargetObject.activeSelf); }
}

public class CollisionSphere { }

public class SuperCollisionType : MonoBehaviour { }
