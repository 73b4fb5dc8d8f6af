/*
 * Base settings shared by mover details: the easing curve to apply.
 */
using UnityEngine;

[System.Serializable]
public class AbstractMoverDetails
{
	public MoverDetailsEasingType EasingType;
}
