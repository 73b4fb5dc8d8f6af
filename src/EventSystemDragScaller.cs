/*
 * Scales the event system's drag threshold with screen DPI at 8 pixels per 100 dpi. For example,
 * 326 dpi rounds 26.08 to 26.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventSystemDragScaller : MonoBehaviour
{
    private int referenceDPI = 100;
    private float referencePixelDrag = 8f;

    void Start()
    {
        this.SetDragThreshold();
    }

    private void SetDragThreshold()
    {
        EventSystem.current.pixelDragThreshold = Mathf.RoundToInt(Screen.dpi / this.referenceDPI * this.referencePixelDrag);
    }
}
