/// <summary>
/// Plain data for one level: its zero-based number and its unlock state.
/// </summary>
public class LevelModel
{
    public bool IsUnlocked { get; set; }
    public int Number { get; set; }
}
