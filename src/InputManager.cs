/*
 * Turns the held primary button into deployment commands. At most once every 300 ms it ignores
 * presses over UI and raycasts from the main camera through ObjectPlacer. It passes the hit point
 * and transform to UnitDeploymentManager, which decides what the click does.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    private UnitDeploymentManager _unitDeploymentManager;
    public UnitDeploymentManager UnitDeploymentManager
    {
        get { return _unitDeploymentManager ?? (_unitDeploymentManager = FindObjectOfType<UnitDeploymentManager>()); }
    }

    private DateTime _lastClickDt;
    private readonly TimeSpan _placeMinInterval = TimeSpan.FromMilliseconds(300);

	void Update ()
	{
	    // GetButton is true on every frame while the button is held, so holding it issues a
	    // command every 300 ms.
	    if (Input.GetButton("Fire1") && DateTime.Now - _lastClickDt > _placeMinInterval)
        {
            if (IsTouchOverGui())
            {
                return;
            }

            var result = ObjectPlacer.GetPointOnMesh(Camera.main);

            // The timestamp is set only after the GUI check, so presses over UI do not start the
            // interval, but a raycast that misses does.
            _lastClickDt = DateTime.Now;
            if (result == null)
            {
                return;
            }

            this.UnitDeploymentManager.TryExecuteCommand(result.Point, result.HitTransform);
        }
	}
 
   /// <summary>
   /// The mouse pointer is checked first, then every active touch by its finger id.
   /// </summary>
   public bool IsTouchOverGui()
    {
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return true;
        }
        bool interact = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            // The loop keeps going after a match; the result is the same, true if any touch is
            // over UI.
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
            {
                interact = true;
            }
        }
        return interact;
    }

 
}
