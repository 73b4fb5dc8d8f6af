/*
 * Keeps the last level name and number passed to SaveLevel, plus a level-select flag, in static
 * properties. The values stay across scene loads; the number is -1 when none is given.
 */
using UnityEngine;

public static class LevelPersistent
{
    public static string LoadedLevel { get; private set; }

    public static bool OpenLevelSelect { get; set; }

    public static int LevelNumber { get; private set; }

    public static void SaveLevel(string lvl, int levelNumber = -1)
    {
        LoadedLevel = lvl;
        LevelNumber = levelNumber;
    }
}
