/*
 * Assigns Side to every UnitMark in the scene, in Awake when ConfigreAllOnStart is set, or on
 * demand.
 */
using System.Linq;
using UnityEngine;

public class EnemyUnitConfigurator : MonoBehaviour
{
    public int Side;
    public bool ConfigreAllOnStart = false;

    private void Awake()
    {
        if (ConfigreAllOnStart) ConfigureAll();
    }

    public void ConfigureAll()
    {
        FindObjectsOfType<UnitMark>().ToList().ForEach(x => x.Side = Side);
    }
}
