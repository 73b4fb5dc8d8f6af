/*
 * Cubic curves map progress dt to an eased value, and CalculateEasingType picks one by
 * MoverDetailsEasingType; PlatformMover uses the result for its position and scale lerps.
 */
using UnityEngine;

public class Easings
{
	public static float EaseIn(float dt)
	{
		return dt * dt * dt;
	}

	public static float EaseOut(float dt)
	{
		// Shifting to dt-1 makes the cubic end at 1 with zero slope; e.g. dt 0.5 gives -0.125+1 =
		// 0.875.
		dt -= 1.0f;
		return dt * dt * dt + 1.0f;
	}

	public static float EaseInOut(float dt)
	{
		// Doubling makes each half of the range a cubic; e.g. 0.25 -> 0.5 -> 0.125 -> 0.0625, and
		// 0.75 -> 1.5 -> -0.5 -> 1.875 -> 0.9375.
		dt *= 2;

		if(dt < 1)
			dt *= dt * dt;
		else
		{
			dt -= 2;
			dt = dt * dt * dt + 2;
		}

		return dt * 0.5f;
	}

	public static float EaseLinear(float dt)
	{
		return dt;
	}

	public static float CalculateEasingType(float dt, MoverDetailsEasingType easingType)
	{
		switch (easingType)
		{
			case MoverDetailsEasingType.Linear:
				return Easings.EaseLinear(dt);
			case MoverDetailsEasingType.EaseIn:
				return Easings.EaseIn(dt);
			case MoverDetailsEasingType.EaseOut:
				return Easings.EaseOut(dt);
			case MoverDetailsEasingType.EaseInOut:
				return Easings.EaseInOut(dt);
		}

		// Values outside the four cases return dt unchanged, as Linear does.
		return dt;
	}
}
