/*
 * Tags a unit with its side number and lazily caches the UnitBase on the same object.
 */
using UnityEngine;

public class UnitMark : MonoBehaviour
{
    public int Side;

    private UnitBase _unitBase;
    public UnitBase UnitBase
    {
        get
        {
            return this._unitBase ?? (_unitBase = GetComponent<UnitBase>());
        }
    }
}
