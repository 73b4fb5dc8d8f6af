/*
 * Keeps the list of units in play and reports how a battle ends. Start loads every UnitMark in the
 * scene, and the deployment manager's placed and deleted events add or remove units afterwards. A
 * tracked unit's death triggers a check of sides 1 and 2. When neither side has a living unit
 * StaleMate is raised; otherwise Victory carries the number of the side still standing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnitManager : MonoBehaviour
{
    private UnitDeploymentManager _unitDeploymentManager;
    public UnitDeploymentManager UnitDeploymentManager
    {
        get
        {
            return this._unitDeploymentManager ?? (this._unitDeploymentManager = FindObjectOfType<UnitDeploymentManager>());
        }
    }

    public event Action<int> Victory;

    public event Action StaleMate;


    private List<UnitMark> _allUnits = new List<UnitMark>();

    public List<UnitMark> GetUnitFromSide(int side)
    {
        lock (this)
        {
            // Returns a new list, so callers can keep it while the cache changes.
            return _allUnits.Where(x => x.UnitBase.UnitMark.Side == side).ToList();
        }
    }

    private void Start()
    {
        lock (this) {
            // Units present at start are subscribed here; units placed later are subscribed in the
            // placed handler.
            this._allUnits = FindObjectsOfType<UnitMark>().ToList();
            this._allUnits.ForEach(x=>
            {
                x.UnitBase.UnitDie += UnitBase_UnitDie;
            });
        }
        this.UnitDeploymentManager.UnitPlaced += UnitDeploymentManager_UnitPlaced;
        this.UnitDeploymentManager.UnitDeleted += UnitDeploymentManager_UnitDeleted;
    }

    private void UnitDeploymentManager_UnitDeleted(UnitDeploymentMark deploymentMark)
    {
        lock (this)
        {
            // The UnitMark may sit on the root or on one of its children, so both are tried.
            var mark = deploymentMark.RootTransform.GetComponent<UnitMark>() ??
                       deploymentMark.RootTransform.GetComponentInChildren<UnitMark>();
            if (mark == null)
            {
                Debug.LogError("Error cannot remove unit from cache : " + deploymentMark.RootTransform.name);
                return;
            }
            this._allUnits.Remove(mark);
        }
    }

    private void UnitDeploymentManager_UnitPlaced(UnitDeploymentMark deploymentMark)
    {
        lock (this)
        {
            var mark = deploymentMark.RootTransform.GetComponent<UnitMark>() ??
                       deploymentMark.RootTransform.GetComponentInChildren<UnitMark>();

            if (mark == null)
            {
                Debug.LogError("Error cannot remove unit from cache : " + deploymentMark.RootTransform.name);
                return;
            }

            // The placed unit's death is subscribed as well, so it also triggers the victory
            // check.
            mark.UnitBase.UnitDie += UnitBase_UnitDie;
            this._allUnits.Add(mark);
        }
    }

    private void UnitBase_UnitDie(UnitBase die)
    {
        CalculateVictory();
    }

    private void CalculateVictory()
    {
        var side1 = this.GetUnitFromSide(1);
        var side2 = this.GetUnitFromSide(2);

        bool side1Dies=false, side2Dies = false;
        // All is true on an empty list, so a side with no units counts as dead. For example, side
        // 1 all dead and side 2 with one living unit raises Victory(2).
        if (side1.All(x => !x.UnitBase.IsAlive))
            side1Dies = true;

        if (side2.All(x => !x.UnitBase.IsAlive))
            side2Dies = true;

        if (side1Dies && side2Dies)
        {
            if(StaleMate!=null)
                StaleMate();
        }
        else
        {
            if (side1Dies && Victory != null)
                Victory(2);

            if (side2Dies && Victory != null)
                Victory(1);
        }
    }

    public List<UnitMark> GetAllUnits()
    {
        lock (this)
        {
            // A copy is returned, so callers may enumerate it while units are placed or deleted.
            return this._allUnits.ToList();
        }
    }
}
