/// <summary>
/// Ways to read a position: ignoring anchors and pivot, as a child of the canvas (each raw or
/// normalized), or in screen pixels.
/// </summary>
public enum CoordinateSystem
{
	IgnoreAnchorsAndPivot,
	IgnoreAnchorsAndPivotNormalized,
	AsChildOfCanvas,
	AsChildOfCanvasNormalized,
	ScreenSpacePixels
}
