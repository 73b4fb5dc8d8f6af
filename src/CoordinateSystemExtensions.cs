/*
 * Two predicates that group CoordinateSystem values.
 */
using UnityEngine;

public static class CoordinateSystemExtensions
{
	/// <summary>
	/// True for both IgnoreAnchorsAndPivot variants and for ScreenSpacePixels; false for both
	/// AsChildOfCanvas variants.
	/// </summary>
	public static bool NeedsPixelCorrection(this CoordinateSystem cs) {
		return cs == CoordinateSystem.IgnoreAnchorsAndPivot || cs == CoordinateSystem.IgnoreAnchorsAndPivotNormalized || cs == CoordinateSystem.ScreenSpacePixels;
	}

	/// <summary>
	/// True only for the two IgnoreAnchorsAndPivot variants, a subset of the NeedsPixelCorrection
	/// cases.
	/// </summary>
	public static bool SnapRightBottom(this CoordinateSystem cs) {
		return cs == CoordinateSystem.IgnoreAnchorsAndPivotNormalized || cs == CoordinateSystem.IgnoreAnchorsAndPivot;
	}
}
