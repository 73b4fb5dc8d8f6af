/// <summary>
/// Chooses whether timing follows Time.timeScale; PlatformMover reads it to pick its delta.
/// </summary>
public enum TimeScaleEnum
{
	Scaled = 0,
	Unscaled = 1
}
