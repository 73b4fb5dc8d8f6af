/*
 * A ScriptableObject asset, created from the UnitConfiguration menu, that holds the list of
 * per-unit-type stat entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "UnitConfig", menuName = "UnitConfiguration/Config Model", order = 1)]
public class UnitConfigurationListSO : ScriptableObject
{
    public List<UnitConfigurationEntrySO> UnitsConfigurations = new List<UnitConfigurationEntrySO>();
}
