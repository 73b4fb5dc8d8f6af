/*
 * For each unit entry, finds the configuration whose UnitType matches and copies its unlock level
 * and the configuration itself. It then decides whether the unit may be placed and has the entry
 * refresh itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnitDeploymentConfigurationHelper
{
    public static void Configure(List<UnitEntryUI> entryUis, LevelConfiguration configuration, UnitConfigurationListSO configurationListSo, int level, int maxUnlockedLevel, bool forceUnitAvailiable)
    {
        entryUis.ForEach(x =>
        {
            var config =
                    configurationListSo.UnitsConfigurations.FirstOrDefault(a => a.UnitType == x.UnitType);

            if (config != null)
            {
                bool isNormalyAvailiable = level >= config.AvailableFromLevel;

                x.AvialiableFrom = config.AvailableFromLevel;
                // && binds tighter than ||, so placement is allowed in three cases: both-sides
                // mode with the unit unlocking at most one level past the highest unlocked level,
                // the current level reaching the unit's level, or force. For example, with
                // maxUnlockedLevel 4 and AvailableFromLevel 5, both-sides mode allows it; level 3
                // without both-sides mode does not, unless forced.
                x.AllowPlacement = configuration.AllowPlaceUnitsBothSides && maxUnlockedLevel + 1 >= config.AvailableFromLevel || isNormalyAvailiable || forceUnitAvailiable;
                x.UnitConfigurationSo = config;
                x.RefreshAllowPlacement();
            }
            else
            {
                // Entries with no matching configuration keep whatever values they already had.
                Debug.LogWarningFormat("No UnitConfigurationListSO for {0}", x.UnitType);
            }
        });
    }
}
