/// <summary>
/// Options for positioning anchors: relative to canvas, screen pixels, a rect, or inside or outside
/// a container or canvas.
/// </summary>
public enum AnchorsCoordinateSystem
{
	Default,
	AsChildOfCanvas,
	ScreenSpacePixels,
	AsRect,
	OutsideContainer,
	OutsideCanvas,
	InsideCanvas
}
