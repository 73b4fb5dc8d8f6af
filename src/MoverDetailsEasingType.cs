/// <summary>
/// Easing curves that Easings.CalculateEasingType can apply, from linear to ease-in-out.
/// </summary>
[System.Serializable]
public enum MoverDetailsEasingType
{
	Linear,
	EaseIn,
	EaseOut,
	EaseInOut
}
