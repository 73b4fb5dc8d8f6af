/*
 * Adapts a physics prop. At start it shifts its Rigidbody's centre of mass by COMOffset and
 * records the mass. On pickup and on drop it restores that mass and stops its coroutines.
 */
using UnityEngine;
using RootMotion.Dynamics;

public class TabsPropScript : RootMotion.Dynamics.Prop {

	[Tooltip("Offset to the default center of mass of the Rigidbody (might improve prop handling).")]
	public Vector3 COMOffset;

	private float defaultColliderRadius;
	private float defaultMass;
	private float defaultAddMass;

	private Rigidbody r;

	protected override void OnStart() {
		r = muscle.GetComponent<Rigidbody>();

		// move center of mass
		r.centerOfMass += COMOffset;

		// rigidbody default values
		defaultMass = r.mass;
	}

	protected override void OnPickUp(PropRoot propRoot) {
		// reset rigidbody values
		r.mass = defaultMass;

		StopAllCoroutines ();
	}

	protected override void OnDrop() {
		// reset rigidbody values
		r.mass = defaultMass;

		StopAllCoroutines ();
	}
}
