using System;
using UnityEngine;

/// <summary>
/// Cash and unit allowance of one side during deployment, both taken from the LevelConfiguration.
/// </summary>
public class CashManager : MonoBehaviour
{
    public int Side;

    private LevelConfiguration _levelConfiguration;
    public LevelConfiguration LevelConfiguration
    {
        get { return _levelConfiguration ?? (_levelConfiguration = FindObjectOfType<LevelConfiguration>()); }
    }

    public int CashLeft { get; private set; }
    public int UnitsLeft { get; private set; }
    public int UnitsPlaced { get; private set; }

    public event Action CashLevelChanged;
    public event Action UnitCountChanged;

    void Start()
    {
        this.CashLeft = this.LevelConfiguration.LevelCash;
        this.UnitsLeft = this.LevelConfiguration.MaxUnitCount;
        this.RaiseChanged();
    }

    public bool CanPlaceUnit(int price)
    {
        return this.CashLeft >= price && this.UnitsLeft > 0;
    }

    public void PlaceUnit(int price)
    {
        this.CashLeft -= price;
        this.UnitsLeft--;
        this.UnitsPlaced++;
        this.RaiseChanged();
    }

    public void RemoveUnit(int price)
    {
        this.CashLeft += price;
        this.UnitsLeft++;
        this.UnitsPlaced--;
        this.RaiseChanged();
    }

    private void RaiseChanged()
    {
        if (this.CashLevelChanged != null)
            this.CashLevelChanged();

        if (this.UnitCountChanged != null)
            this.UnitCountChanged();
    }
}
