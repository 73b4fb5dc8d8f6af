/*
 * One position target: the transform to move to and an extra pause there.
 */
using UnityEngine;

[System.Serializable]
public class MoverDetailsPosition : AbstractMoverDetails
{
	public Transform EndPosition;
	public float WaitTimeAtDestination;
}
