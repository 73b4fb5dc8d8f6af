/*
 * A clickable deployment menu entry for one unit type that shows its price. When placement is
 * allowed a click raises Click; otherwise it shows a localized notice whose text depends on
 * whether the level allows placing units on both sides, and in that case it names AvialiableFrom.
 * The frame color shows state: grey or white for placement, the manager's active color when
 * selected, and the saved original color when deselected.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UnitEntryUI : MonoBehaviour, IPointerClickHandler
{
    public event Action<UnitEntryUI> Click;
    public UnitTypeEnum UnitType;
    public Transform Prefab;
    public UnitConfigurationEntrySO UnitConfigurationSo { get; set; }

    public int AvialiableFrom;

    public bool AllowPlacement = true;

    public int Price = 100;

    private Color _backedFrameColor;
    private Text _text;

    public Text Text
    {
        get { return _text ?? (_text = GetComponentInChildren<Text>()); }
    }

    private Image _frameImage;

    public Image FrameImage
    {
        get
        {
            // The original color is saved on first access, before any setter writes to the image,
            // so MarkInactive always restores the starting color.
            if (_frameImage != null) return _frameImage;
            _frameImage = GetComponent<Image>();
            _backedFrameColor = _frameImage.color;
            return _frameImage;
        }
    }

    public bool IsActive { get; private set; }

    private UnitDeploymentManager _unitDeploymentManager;

    public UnitDeploymentManager UnitDeploymentManager
    {
        get
        {
            return _unitDeploymentManager ?? (_unitDeploymentManager = FindObjectOfType<UnitDeploymentManager>());
        }
    }

    public void OnPointerClick(PointerEventData eventData)
	{
		if (!AllowPlacement)
		{
			// Levels with placement on both sides get the unlock-level notice; other levels get
			// the next-maps notice.
			if (UnitDeploymentManager.LevelConfiguration.AllowPlaceUnitsBothSides == true)
            {
                // Languages other than these three show no message.
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage(string.Format("Unlock level {0} to place unit",AvialiableFrom), MessageTypeEnum.Nofication);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage(string.Format("Пройдите {0} уровень, чтоб открыть данную боевую единицу", AvialiableFrom), MessageTypeEnum.Nofication);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage(string.Format("Пройдіть {0} рівень, щоб відкрити цю бойову одиницю", AvialiableFrom), MessageTypeEnum.Nofication);
                        break;
                }
            }
            else
            {
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage(string.Format("Unit deployment will be enabled in next maps."), MessageTypeEnum.Nofication);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage(string.Format("Размещение боевой единицы будет доступно только со следующего уровня"), MessageTypeEnum.Nofication);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage(string.Format("Розміщення бойової одиниці буде доступне тільки з наступного рівня"), MessageTypeEnum.Nofication);
                        break;
                }
            }
            // Returning here keeps Click from being raised for locked entries.
            return;
		}
		if (Click != null) Click(this);
    }

    void Start()
    {
        Text.text = Price.ToString();

        // Only a warning; the entry still works with an undefined type.
        if (UnitType == UnitTypeEnum.Undefined) Debug.LogWarningFormat("UnitType not defined for {0}", transform.name);
    }

    public void RefreshAllowPlacement()
    {
        // Must be called after AllowPlacement changes; nothing in this class calls it.
        if (!AllowPlacement)
        {
            FrameImage.color = Color.grey;
        }
        else
        {
            FrameImage.color = Color.white;
        }
    }

    public void MarkActive()
    {
        IsActive = true;
        // The active color is applied whatever AllowPlacement is.
        FrameImage.color = UnitDeploymentManager.ActiveEntryColorMark;
    }

    public void MarkInactive()
    {
        IsActive = false;
        // Locked entries keep their current color; only entries that allow placement get the
        // original back.
        if (AllowPlacement) FrameImage.color = _backedFrameColor;
    }
}
