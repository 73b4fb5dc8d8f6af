/*
 * Contract for an object with a readable and writable MoveTarget transform.
 */
using UnityEngine;

public interface IDriverAI
{
	Transform MoveTarget { get; set; }
}
