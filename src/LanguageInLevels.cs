/*
 * On each enable it applies the static current language to the listed entries. It reads the Text
 * component from each entry's GameObject, not its TextComponent field. It never loads the language
 * from storage, so it shows whatever LanguageChangeManager last set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageInLevels : MonoBehaviour
{

    [SerializeField]
    private List<LanguageModel> _translationList = new List<LanguageModel>();

    private void OnEnable()
    {
        switch (LanguageChangeManager.CurrentLanguage)
        {
            case LanguageEnum.English:
                // Each GameObject must carry a Text component. Otherwise GetComponent returns null
                // and the assignment throws.
                _translationList.ForEach(k => k.GameObject.GetComponent<Text>().text = k.English);
                break;
            case LanguageEnum.Russian:
                _translationList.ForEach(k => k.GameObject.GetComponent<Text>().text = k.Russian);
                break;
            case LanguageEnum.Ukranian:
                _translationList.ForEach(k => k.GameObject.GetComponent<Text>().text = k.Ukranian);
                break;
            default:
                break;
        }
    }
}
