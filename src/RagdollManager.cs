using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RagdollManager : MonoBehaviour
{
    private List<ElementHealth> _elementHealths;
    public List<ElementHealth> ElementHealths
    {
        get { return this._elementHealths ?? (this._elementHealths = GetComponentsInChildren<ElementHealth>().ToList()); }
    }
}
