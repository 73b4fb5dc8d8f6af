/*
 * Keeps level unlock state and the chosen language in PlayerPrefs. AllLevelsModels stores the
 * level list as JSON under one key, and every read deserializes a new list. Callers must therefore
 * change the list they got and assign it back to save. If the stored string is missing, fails to
 * parse or does not hold exactly LevelCount entries, the getter saves and returns a fresh
 * all-locked list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class GameStorageManager
{
    /// <summary>
    /// Generated entries are numbered 0 through 100.
    /// </summary>
    public const int LevelCount = 101;


    public static List<LevelModel> AllLevelsModels
    {
        get
        {
            string modelJsonString = PlayerPrefs.GetString(Consts.PlayerPrefs.LevelsKey);

            try
            {
                if (string.IsNullOrEmpty(modelJsonString))
                {
                    // Throwing sends all three failure cases into the same catch and regeneration
                    // path.
                    throw new ArgumentException();
                }

                var result = JsonConvert.DeserializeObject<List<LevelModel>>(modelJsonString);

                if (result.Count != LevelCount)
                {
                    throw new ArgumentException();
                }

                return result;
            }
            catch (Exception)
            {
                // The assignment goes through the setter, so the stored string is replaced and any
                // unlock flags it held are lost.
                return AllLevelsModels =  GenerateLevelModels();
            }
        }
        set
        {
            string json = JsonConvert.SerializeObject(value);
            PlayerPrefs.SetString(Consts.PlayerPrefs.LevelsKey, json);
        }
    }

    public static void UnlockLevel(int level)
    {
        var allLevel = AllLevelsModels;
        // An unknown number is only logged, and nothing is saved.
        var currentModel = allLevel.FirstOrDefault(x => x.Number == level);

        if (currentModel == null)
        {
            Debug.Log("Cannot find model to unlock " + level);
            return;
        }

        currentModel.IsUnlocked = true;

        // This write-back is needed because the getter returned a new list that is not linked to
        // storage.
        AllLevelsModels = allLevel;
    }

    public static int MaxUnlockedLevel()
    {
        var currentLevels = AllLevelsModels;

        if (currentLevels.Any(x => x.IsUnlocked))
        {
            // For example, if levels 0, 3 and 7 are unlocked, this returns 7.
            return currentLevels.Where(x => x.IsUnlocked).Max(x => x.Number);
        }

        // When nothing is unlocked the result is 0, the same as when only level 0 is unlocked.
        return 0;
    }

    public static bool IsLevelUnlocked(int level)
    {
        var currentModel = AllLevelsModels.FirstOrDefault(x => x.Number == level);
        return currentModel != null && currentModel.IsUnlocked;
    }

    private static List<LevelModel> GenerateLevelModels()
    {
        var newLevelModels = new List<LevelModel>();
        for (int i = 0; i < LevelCount; i++)
        {
            LevelModel newModel = new LevelModel()
            {
                IsUnlocked = false,
                Number = i
            };

            newLevelModels.Add(newModel);
        }

        return newLevelModels;
    }

    public static LanguageEnum LoadLanguageFromPrefs()
    {
        try
        {
            // A missing key reads as 0, and the cast does not check that the int is a defined
            // LanguageEnum value.
            return (LanguageEnum) PlayerPrefs.GetInt(Consts.PlayerPrefs.LanguageKey);
        }
        catch (Exception exception)
        {
            Debug.Log(exception);
        }

        return LanguageEnum.English;
    }

    public static void SaveLanguageInPrefs()
    {
        try
        {
            PlayerPrefs.SetInt(Consts.PlayerPrefs.LanguageKey, (int) LanguageChangeManager.CurrentLanguage);
        }
        catch (Exception exception)
        {
            Debug.Log(exception);
        }
    }
}
