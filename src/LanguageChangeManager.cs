/*
 * Keeps the current language in a static field that other scripts read. On every enable it reloads
 * that language from stored preferences and writes each listed entry's matching string into its
 * Text component. The optional button cycles English, Russian, Ukranian and back to English,
 * relabels itself EN, RU or UA, and saves the new choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageChangeManager : MonoBehaviour
{
    private static LanguageChangeManager _instance;
    /// <summary>
    /// The field is static, so every scene shares the same value, and it persists until something
    /// assigns it again.
    /// </summary>
    public static LanguageEnum CurrentLanguage;

    [SerializeField]
    private Button _changeLanguageButton;
    [SerializeField]
    private List<LanguageModel> _listWithTranslations = new List<LanguageModel>();
    public static LanguageChangeManager Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }
    private void Awake()
    {
        if (_changeLanguageButton)
        {
            // RemoveAllListeners clears only listeners added from script, not those set in the
            // inspector. This stops a repeated Awake from stacking duplicate ChangeBtnClick
            // handlers.
            _changeLanguageButton.onClick.RemoveAllListeners();
            _changeLanguageButton.onClick.AddListener(() =>
            {
                ChangeBtnClick();
            });
        }
    }
    private void OnEnable()
    {
        // The stored language is loaded before RefreshUI so the texts match saved preferences
        // instead of whatever value was left over.
        SetSavedLanguage();
        RefreshUI();
    }

    private void SetSavedLanguage()
    {
        CurrentLanguage = GameStorageManager.LoadLanguageFromPrefs();
    }

    private void RefreshUI()
    {
        switch (CurrentLanguage)
        {
            case LanguageEnum.English:
                if (_changeLanguageButton)
                {
                    // The label goes to the first Text found on the button or its children.
                    _changeLanguageButton.gameObject.GetComponentInChildren<Text>().text = "EN";
                }
                // Every listed entry needs its TextComponent assigned. A null one throws and stops
                // the loop partway.
                _listWithTranslations.ForEach(x => x.TextComponent.text = x.English);
                break;
            case LanguageEnum.Russian:
                if (_changeLanguageButton)
                {
                    _changeLanguageButton.gameObject.GetComponentInChildren<Text>().text = "RU";
                }
                _listWithTranslations.ForEach(x => x.TextComponent.text = x.Russian);
                break;
            case LanguageEnum.Ukranian:
                if (_changeLanguageButton)
                {
                    _changeLanguageButton.gameObject.GetComponentInChildren<Text>().text = "UA";
                }
                _listWithTranslations.ForEach(x => x.TextComponent.text = x.Ukranian);
                break;
            default:
                break;
        }

    }

    private void ChangeBtnClick()
    {
        // Each click steps to the next language. For example, Russian becomes Ukranian, the label
        // becomes UA and the listed texts switch to the Ukranian strings.
        switch (CurrentLanguage)
        {
            case LanguageEnum.English:
                CurrentLanguage = LanguageEnum.Russian;
                if (_changeLanguageButton)
                {
                    _changeLanguageButton.gameObject.GetComponentInChildren<Text>().text = "RU";
                }
                _listWithTranslations.ForEach(x => x.TextComponent.text = x.Russian);
                break;
            case LanguageEnum.Russian:
                CurrentLanguage = LanguageEnum.Ukranian;
                if (_changeLanguageButton)
                {
                    _changeLanguageButton.gameObject.GetComponentInChildren<Text>().text = "UA";
                }
                _listWithTranslations.ForEach(x => x.TextComponent.text = x.Ukranian);
                break;
            case LanguageEnum.Ukranian:
                CurrentLanguage = LanguageEnum.English;
                if (_changeLanguageButton)
                {
                    _changeLanguageButton.gameObject.GetComponentInChildren<Text>().text = "EN";
                }
                _listWithTranslations.ForEach(x => x.TextComponent.text = x.English);
                break;
            default:
                break;
        }
        RefreshUI();
        // Saving comes after CurrentLanguage has been updated, so it runs with the new choice
        // already in place.
        GameStorageManager.SaveLanguageInPrefs();
    }
}
