/// <summary>
/// The four phases of the platform cycle, with WaitingAtStart as the zero default.
/// </summary>
[System.Serializable]
public enum PlatformMoverState
{
	WaitingAtStart,
	WaitingAtDestination,
	MovingTo,
	MovingFrom
}
