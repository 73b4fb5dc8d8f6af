/*
 * Walks a crew unit to a cannon's place mark and, once it arrives, keeps it turned toward the
 * cannon's fire mark. Configure must supply the cannon; without one the unit stands still. Arrival
 * is checked by a 0.1 s loop that acts only on every fifth tick, and Update works from that cached
 * flag.
 */
using System.Collections;
using UnityEngine;

public class CrewUnitController : MeleeController
{
    private CannonScript _cannonScript;
    private bool _isOnPos = false;
    private int _dividerCounter = 0;
    private int divider = 5;

    public void Configure(CannonScript cannonScript)
    {
        _cannonScript = cannonScript;
    }

    private void Start()
    {
        StartCoroutine(Loop());
    }

    private IEnumerator Loop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            ActionChoose();
        }
    }

    protected override void Update()
    {
        if (!UnitBase.IsAlive) return;
        // IsMoving is cleared each frame and set again only while walking to the place mark.
        IsMoving = false;
        if (_cannonScript)
        {
            if (_isOnPos)
            {
                LookAt(_cannonScript.FireMark.transform.position);
            }
            else
            {
                LookAt(_cannonScript.UnitPlaceMark.position);
               Move();
                IsMoving = true;
            }
        }
    }

    public bool IsOnPosition
    {
        get
        {
            if (_cannonScript == null) return false;
            // Being within 3 units of the place mark counts as arrived.
            return Vector3.Distance(transform.position, _cannonScript.UnitPlaceMark.position) < 3;
        }
    }

    private void ActionChoose()
    {
        _dividerCounter++;

        // With divider 5, ticks 1 to 4 return early and tick 5 resets the counter and rechecks,
        // about every 0.5 s.
        if (_dividerCounter < divider) return;
        
        _dividerCounter = 0;
        if (_cannonScript)
        {
            _isOnPos = IsOnPosition;
        }
    }

    /// <summary>
    /// Empty override, so no enemy is assigned through RareUpdate for crew units.
    /// </summary>
    protected override void RareUpdate()
    {
    }
}
