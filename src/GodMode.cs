/// <summary>
/// Unlocks every stored level in one read, change and write-back cycle, so all flags are saved with
/// a single assignment.
/// </summary>
public class GodMode 
{
    public static void UnlockAllLevels()
    {
        var allLevels = GameStorageManager.AllLevelsModels;
        allLevels.ForEach(x =>
        {
            x.IsUnlocked = true;
        });

        GameStorageManager.AllLevelsModels = allLevels;
    }
}
