/*
 * One scale target; the transform's local scale is the scale to reach.
 */
using UnityEngine;

[System.Serializable]
public class MoverDetailsScale : AbstractMoverDetails
{
	public Transform EndScale;
}
