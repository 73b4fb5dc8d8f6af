using Assets.Scripts.Levels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Deployment phase: the player picks a unit entry or the delete tool, then clicks a side zone to
/// place a unit paid from that side's CashManager, or clicks a placed unit to remove it and get a
/// refund.
/// </summary>
public class UnitDeploymentManager : MonoBehaviour
{
    public UnitConfigurationListSO UnitConfigurationListSo;
    public bool ForceUnitAvailiable;
    public Transform Side1Zone;
    public Transform Side2Zone;
    public Color ActiveEntryColorMark = Color.green;

    private List<UnitEntryUI> _entries = new List<UnitEntryUI>();

    private LevelConfiguration _levelConfiguration;
    public LevelConfiguration LevelConfiguration
    {
        get { return _levelConfiguration ?? (_levelConfiguration = FindObjectOfType<LevelConfiguration>()); }
    }

    private GameManager _gameManager;
    public GameManager GameManager
    {
        get { return _gameManager ?? (_gameManager = FindObjectOfType<GameManager>()); }
    }

    private DeploymentUI _deploymentUI;
    public DeploymentUI DeploymentUI
    {
        get { return _deploymentUI ?? (_deploymentUI = FindObjectOfType<DeploymentUI>()); }
    }

    public UnitEntryUI SelectedTool { get; private set; }
    public bool IsDeleteToolSelected { get; private set; }

    public event Action ToolChanged;
    public event Action<UnitDeploymentMark> UnitPlaced;
    public event Action<UnitDeploymentMark> UnitDeleted;

    void Start()
    {
        this._entries = FindObjectsOfType<UnitEntryUI>().ToList();
        UnitDeploymentConfigurationHelper.Configure(this._entries, this.LevelConfiguration, this.UnitConfigurationListSo, LevelInfo.GetCurrentLevel(), GameStorageManager.MaxUnlockedLevel(), this.ForceUnitAvailiable);
        this._entries.ForEach(x => x.Click += UnitEntryUI_Click);
    }

    private void UnitEntryUI_Click(UnitEntryUI entry)
    {
        this.SelectedTool = entry;
        this.IsDeleteToolSelected = false;
        this._entries.ForEach(x => x.MarkInactive());
        entry.MarkActive();
        this.DeploymentUI.MarkDeleteToolInactive();

        if (this.ToolChanged != null)
            this.ToolChanged();
    }

    public void SelectDeleteTool()
    {
        this.SelectedTool = null;
        this.IsDeleteToolSelected = true;
        this._entries.ForEach(x => x.MarkInactive());
        this.DeploymentUI.MarkDeleteToolActive();

        if (this.ToolChanged != null)
            this.ToolChanged();
    }

    /// <summary>
    /// Works only during Deployment. The delete tool removes the placed unit that was clicked. A
    /// selected unit is placed only on Side1Zone, or on Side2Zone when the level allows both sides,
    /// and only if that side has the cash and a unit left.
    /// </summary>
    public void TryExecuteCommand(Vector3 point, Transform hitTransform)
    {
        if (this.GameManager.GameState != GameStateEnum.Deployment)
        {
            return;
        }

        if (this.IsDeleteToolSelected)
        {
            var mark = hitTransform.GetComponentInParent<UnitDeploymentMark>();
            if (mark != null)
            {
                this.Delete(mark);
            }
            return;
        }

        if (this.SelectedTool == null)
        {
            return;
        }

        int side;
        if (hitTransform == this.Side1Zone)
        {
            side = 1;
        }
        else if (hitTransform == this.Side2Zone && this.LevelConfiguration.AllowPlaceUnitsBothSides)
        {
            side = 2;
        }
        else
        {
            return;
        }

        var cashManager = this.GetCashManager(side);
        if (!cashManager.CanPlaceUnit(this.SelectedTool.Price))
        {
            return;
        }

        var instance = Instantiate(this.SelectedTool.Prefab, point, Quaternion.identity);
        var unitMark = instance.GetComponentInChildren<UnitMark>();
        unitMark.Side = side;

        var config = this.SelectedTool.UnitConfigurationSo;
        if (config != null)
        {
            unitMark.UnitBase.Health.StartHp = config.TotalHealth;
            instance.GetComponentsInChildren<ElementHealth>().ToList().ForEach(x => x.Configure(config.HealthPerPart));
        }

        var deploymentMark = instance.gameObject.AddComponent<UnitDeploymentMark>();
        deploymentMark.RootTransform = instance;
        deploymentMark.Side = side;
        deploymentMark.Price = this.SelectedTool.Price;

        cashManager.PlaceUnit(deploymentMark.Price);

        if (this.UnitPlaced != null)
            this.UnitPlaced(deploymentMark);
    }

    public void DeleteAll()
    {
        FindObjectsOfType<UnitDeploymentMark>().ToList().ForEach(this.Delete);
    }

    /// <summary>
    /// Refunds the unit to its side, then destroys it. Destroy is deferred to the end of the
    /// frame, so UnitDeleted subscribers still see the mark and its root.
    /// </summary>
    private void Delete(UnitDeploymentMark mark)
    {
        this.GetCashManager(mark.Side).RemoveUnit(mark.Price);
        Destroy(mark.RootTransform.gameObject);

        if (this.UnitDeleted != null)
            this.UnitDeleted(mark);
    }

    public CashManager GetCashManager(int side)
    {
        return FindObjectsOfType<CashManager>().FirstOrDefault(x => x.Side == side);
    }
}
