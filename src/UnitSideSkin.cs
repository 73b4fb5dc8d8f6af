/*
 * Colours a unit by side at start. The first SkinnedMeshRenderer found under it gets Side1Material
 * for side 1 and Side2Material for any other side.
 */
using UnityEngine;

public class UnitSideSkin : MonoBehaviour
{
    private UnitMark _unitMark;
    public UnitMark UnitMark
    {
        get
        {
            return this._unitMark ?? (_unitMark = GetComponent<UnitMark>());
        }
    }

    public Material Side1Material;
    public Material Side2Material;

    private SkinnedMeshRenderer _skinnedMeshRenderer;

    public SkinnedMeshRenderer MeshRenderer
    {
        get
        {
            return this._skinnedMeshRenderer ?? (_skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>());
        }
    }

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Without a renderer or UnitMark it does nothing. Refresh is public, so it can be run
        // again after Side changes.
        if (this.MeshRenderer == null || this.UnitMark == null)
            return;

        this.MeshRenderer.material = UnitMark.Side == 1 ? Side1Material : Side2Material;
    }
}
