/*
 * Main menu panel. On start it either opens level select, when LevelPersistent asks for it, or
 * shows itself. It then clears that flag so it applies only once. Custom battle opens only when
 * MaxUnlockedLevel() + 1 is at least 10, and the same threshold hides the lock image. Once a scene
 * load begins, _isLoading blocks any further menu actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartPanelUI : MonoBehaviour
{
    private LevelManagerUI _levelManagerUI;

    public LevelManagerUI LevelManagerUI => _levelManagerUI ?? (_levelManagerUI = FindObjectOfType<LevelManagerUI>());

    public Transform MainPanelTransform;

    public Image LockImage;

    private bool _isLoading;

    private void Start()
    {
        // For example, a stored value of 9 gives 10 and hides the lock. A value of 8 gives 9 and
        // leaves the lock shown.
        var maxLevel = GameStorageManager.MaxUnlockedLevel() + 1;
        if(maxLevel >= 10)
        {
            this.LockImage.enabled = false;
        }

        if(LevelPersistent.OpenLevelSelect)
        {
            this.OpenLevelSelect();
        }
        else
        {
            this.Show();
        }

        // Reset after use, so the next time this menu loads it starts on the main panel unless the
        // flag is set again.
        LevelPersistent.OpenLevelSelect = false;
    }

    public void OpenLevelSelect()
    {
        if(this._isLoading)
        {
            return;
        }

        LevelManagerUI.Show();
        this.Hide();
    }
    

    public void OpenCustomBattle()
    {
        if (this._isLoading)
        {
            return;
        }

        // Uses the same threshold as Start.
        var maxLevel = GameStorageManager.MaxUnlockedLevel() + 1;
        if (maxLevel >= 10)
        {
            // Set before the load, so repeated clicks cannot start a second load.
            this._isLoading = true;
            ShowAd();
            LevelPersistent.SaveLevel(Consts.Scenes.CustomBattleLevel, -1);
            SceneManager.LoadScene(Consts.Scenes.CustomBattleLevel);
        }
        else
        {
            // For a language outside these three cases, no message appears.
            switch (LanguageChangeManager.CurrentLanguage)
            {
                case LanguageEnum.English:
                    MessageBoxUI.ShowMessage("Unlock at least level 10 to play custom battle !", MessageTypeEnum.Error);
                    break;
                case LanguageEnum.Russian:
                    MessageBoxUI.ShowMessage("Нужно победить минимум в 10 уровнях, чтобы играть в режиме поединок", MessageTypeEnum.Error);
                    break;
                case LanguageEnum.Ukranian:
                    MessageBoxUI.ShowMessage("Треба перемогти мінімум в 10 рівнях, щоб грати в режимі поєдинок", MessageTypeEnum.Error);
                    break;
            }
        }
    }
    

    /// <summary>
    /// The body is empty, so the call in OpenCustomBattle has no effect.
    /// </summary>
    private void ShowAd()
    {
    }

    public void Show()
    {
        this.MainPanelTransform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.MainPanelTransform.gameObject.SetActive(false);
    }

    public void Exit()
    {
        // Application.Quit does nothing in the editor; it closes only a built player.
        Application.Quit();
    }
}
