/*
 * Shows the stats of the unit type picked in the deployment tool. The panel is visible only while
 * the toggle button is on and a tool is selected. Start subscribes to the toggle's status event
 * and to the deployment manager's tool event, and both go through RefreshStateChanged. That method
 * either fills the labels and shows the panel, or hides it. Refresh writes numbers with the
 * invariant culture and clears every label when it is given null.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DeploymentInfoUI : MonoBehaviour
{
    public Text TitleText;

    public Text DamageText;

    public Text TotalHpText;

    public Text HpPerPartText;

    public Text SpeedText;

    public Text RangeText;

    public Transform MainPanel;

    public ToggleButton ToggleButton;

    private UnitDeploymentManager _unitDeploymentManager;

    /// <summary>
    /// Found once with FindObjectOfType and cached. A null result is not cached, so the next access
    /// searches again.
    /// </summary>
    public UnitDeploymentManager UnitDeploymentManager => _unitDeploymentManager ??
                                                          (_unitDeploymentManager = FindObjectOfType<UnitDeploymentManager>());

    void Start()
    {
        this.ToggleButton.StatusChanged += ToggleButton_StatusChanged;
        this.UnitDeploymentManager.ToolChanged += UnitDeploymentManager_ToolChanged;
    }

    /// <summary>
    /// The toggle state is read again here because this event carries no flag of its own.
    /// </summary>
    private void UnitDeploymentManager_ToolChanged()
    {
        this.RefreshStateChanged(ToggleButton.IsOn);
    }


    /// <summary>
    /// Removes the toggle handler that Start added.
    /// </summary>
    private void OnDestroy()
    {
        this.ToggleButton.StatusChanged -= ToggleButton_StatusChanged;
    }


    private void ToggleButton_StatusChanged(ToggleButton toggle, bool isOn)
    {
        this.RefreshStateChanged(isOn);
    }

    public void Show()
    {
        this.MainPanel.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.MainPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both conditions must hold before the panel shows. For example, toggle on with no selected
    /// tool still hides it. Refresh runs before Show, so the panel never appears with stale values.
    /// </summary>
    public void RefreshStateChanged(bool isOn)
    {
        if (isOn && this.UnitDeploymentManager.SelectedTool != null)
        {
            this.Refresh(this.UnitDeploymentManager.SelectedTool.UnitConfigurationSo);
            this.Show();
        }
        else
        {
            this.Hide();
        }
    }

    /// <summary>
    /// Does nothing while the toggle is off. When the toggle is on and no entry is passed, the
    /// panel shows with all labels blank.
    /// </summary>
    public void ShowAndRefresh(UnitConfigurationEntrySO configurationEntrySo = null)
    {
        if (this.ToggleButton.IsOn)
        {
            this.Show();
            this.Refresh(configurationEntrySo);
        }
    }

    public void Refresh(UnitConfigurationEntrySO configurationEntrySo = null)
    {
        if (configurationEntrySo != null)
        {
            this.TitleText.text = configurationEntrySo.Name.ToString(CultureInfo.InvariantCulture);
            this.DamageText.text = configurationEntrySo.Damage.ToString(CultureInfo.InvariantCulture);
            this.SpeedText.text = configurationEntrySo.Speed.ToString(CultureInfo.InvariantCulture);
            this.TotalHpText.text = configurationEntrySo.TotalHealth.ToString(CultureInfo.InvariantCulture);
            this.HpPerPartText.text = configurationEntrySo.HealthPerPart.ToString(CultureInfo.InvariantCulture);
            this.SpeedText.text = configurationEntrySo.Speed.ToString(CultureInfo.InvariantCulture);
            // A range of zero or less shows the text NaN. For example, range 0 gives "NaN" and
            // range 12 gives "12".
            this.RangeText.text = configurationEntrySo.Range > 0 ? configurationEntrySo.Range.ToString(CultureInfo.InvariantCulture) : "NaN";
        }
        else
        {
            // A chained assignment that blanks all six labels in one statement.
            this.TitleText.text = this.RangeText.text = this.SpeedText.text = this.HpPerPartText.text = this.TotalHpText.text = this.DamageText.text = string.Empty;
        }
    }
}
