using UnityEngine;

/// <summary>
/// Empty component, apparently used only to mark an object as a unit model.
/// </summary>
public class UnitModel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
