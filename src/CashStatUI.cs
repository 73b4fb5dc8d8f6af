/*
 * Shows the cash and the units left for one side in two text labels, and redraws them whenever
 * that side's cash manager raises its cash-level or unit-count event. The manager is found among
 * the scene objects by matching Side. Awake subscribes both events to the same Refresh, but only
 * when a manager is found. The label wording follows the current language setting.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CashStatUI : MonoBehaviour
{
    public int Side;
    public Text CashText;
    public Text UnitCountText;
    public Transform MainPanelTransform;

    private CashManager _cashManager;

    /// <summary>
    /// On first use this scans every CashManager in the scene and keeps the first whose Side equals
    /// this Side. If none matches, the field stays null and each later access scans again.
    /// </summary>
    public CashManager CashManager => _cashManager ?? (_cashManager = FindObjectsOfType<CashManager>().FirstOrDefault(x => x.Side == this.Side));

    void Awake()
    {
        // With no matching manager, no handlers are attached, so the labels keep whatever text
        // they had in the editor.
        if (CashManager != null)
        {
            CashManager.CashLevelChanged += CashManager_CashLevelChanged;
            CashManager.UnitCountChanged += CashManager_UnitCountChanged;
        }
    }

    private void CashManager_UnitCountChanged()
    {
        this.Refresh();
    }

    private void CashManager_CashLevelChanged()
    {
        this.Refresh();
    }

    /// <summary>
    /// Both events lead here, so either change redraws both labels. A language outside the three
    /// cases leaves the old text in place.
    /// </summary>
    private void Refresh()
    {
        switch (LanguageChangeManager.CurrentLanguage)
        {
            case LanguageEnum.English:
                this.CashText.text = $"Cash: {CashManager.CashLeft}";
                this.UnitCountText.text = $"Units left : {CashManager.UnitsLeft}";
                break;
            case LanguageEnum.Russian:
                this.CashText.text = $"Деньги: {CashManager.CashLeft}";
                this.UnitCountText.text = $"Остаток единиц: {CashManager.UnitsLeft}";
                break;
            case LanguageEnum.Ukranian:
                this.CashText.text = $"Грошi: {CashManager.CashLeft}";
                this.UnitCountText.text = $"Залишок одиниць: {CashManager.UnitsLeft}";
                break;
            default:
                break;
        }
    }

    public void Show()
    {
        this.MainPanelTransform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.MainPanelTransform.gameObject.SetActive(false);
    }
}
