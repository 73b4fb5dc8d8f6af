/*
 * Value bundle of a movement vector, a look vector and a jump flag.
 */
using UnityEngine;

public struct PlayerInput
{
	public Vector3 MoveInput;
	public Vector2 MouseInput;
	public bool JumpInput;
}
