/*
 * Each physics step, eases this object toward PinTo. Rotation moves by a factor of SpeedRotation *
 * deltaTime. Position uses the factor SpeedPosition, which Lerp clamps to 1, so the default 20
 * places it exactly on PinTo.
 */
using UnityEngine;

public class WeaponPin : MonoBehaviour
{

    public Transform PinTo;
    public float SpeedRotation = 20;
    public float SpeedPosition = 20;

    void FixedUpdate()
    {
        if (this.PinTo != null)
        {
            this.MoveToPos();
        }
    }


    void MoveToPos()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, PinTo.transform.rotation, Time.deltaTime * SpeedRotation);
        transform.position = Vector3.Lerp(transform.position, this.PinTo.transform.position, this.SpeedPosition);
    }

}
