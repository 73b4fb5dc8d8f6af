/*
 * UI component that stores where a pointer pressed inside its RectTransform, in that rect's local
 * coordinates, and resets the value to zero on release. Other code reads it through Axis.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputZone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// Press point in local rect coordinates; it is zero at start and after each release.
    /// </summary>
    [NonSerialized] public Vector2 axis;

    public Vector2 Axis { get => axis; }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        // Uses the original press position and press camera, not the current pointer position; the
        // call's success result is ignored.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.GetComponent<RectTransform>(), eventData.pressPosition, eventData.pressEventCamera, out axis);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Vector3.zero converts implicitly to a zero Vector2.
        axis = Vector3.zero;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.GetComponent<RectTransform>(), eventData.pressPosition, eventData.pressEventCamera, out axis);
    }
}
