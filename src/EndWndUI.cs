/*
 * Runs the end-of-battle window. It listens to the UnitManager's Victory and StaleMate events and
 * defers each through Helper.Wait with 1.5f. It then opens the panel, writes a localized title and
 * decides which buttons are visible. A player-side win stores the current level as unlocked. A
 * defeat on a level that is still locked can offer a rewarded ad, and only a Finished ad result
 * unlocks the level and shows Continue. Restart reloads the active scene, and Continue loads the
 * main scene with level select requested.
 */
using Assets.Scripts.Levels;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndWndUI : MonoBehaviour
{
    public Transform MainPanelTransform;
    public Text TitleText;

    public Button ConfinueButton;
    public Button RestartButton;
    public Button BtnUnlockForAd;

    /// <summary>
    /// This flag is set by whichever of Restart or Continue runs first and is never cleared here.
    /// After that, both methods return at once on this instance, so a double tap cannot start a
    /// second scene load.
    /// </summary>
    private bool _loadingSw = false;
    private UnitManager _unitManager;
    private LevelConfiguration _levelConfiguration;
    public UnitManager UnitManager
    {
        get { return this._unitManager ?? (_unitManager = UnityEngine.Object.FindObjectOfType<UnitManager>()); }
    }
    public LevelConfiguration LevelConfiguration
    {
        get { return this._levelConfiguration ?? (_levelConfiguration = UnityEngine.Object.FindObjectOfType<LevelConfiguration>()); }
    }
    // Use this for initialization
    void Start()
    {
        // This needs a UnitManager in the scene. Otherwise FindObjectOfType returns null and the
        // subscription throws.
        this.UnitManager.StaleMate += UnitManager_StaleMate;
        this.UnitManager.Victory += UnitManager_Victory;
        this.ConfinueButton.onClick.AddListener(ContinueClick);
        this.RestartButton.onClick.AddListener(RestartClick);
        this.BtnUnlockForAd.onClick.AddListener(UnlockForAdClick);
    }

    private void UnlockForAdClick()
    {
        // If the placement is not ready, the player only gets a localized warning and nothing is
        // unlocked. A language value outside the three cases shows no message at all.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The outcome arrives later through HandleShowResult, not as the return value of Show.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            switch (LanguageChangeManager.CurrentLanguage)
            {
                case LanguageEnum.English:
                    MessageBoxUI.ShowMessage($"Ads is not loaded!. Try again in a moment", MessageTypeEnum.Warning);
                    break;
                case LanguageEnum.Russian:
                    MessageBoxUI.ShowMessage($"Реклама еще не загрузилась, попробуйте позже", MessageTypeEnum.Warning);
                    break;
                case LanguageEnum.Ukranian:
                    MessageBoxUI.ShowMessage($"Реклама ще не завантажилася, спробуйте пізніше", MessageTypeEnum.Warning);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only Finished changes anything: it swaps the unlock button for Continue and stores the
    /// level. Skipped and Failed just warn, and they leave the unlock button visible so the player
    /// can try again.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage($"The ad was successfully shown. Level Unlocked", MessageTypeEnum.Nofication);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage($"За просмотр рекламы уровень успешно разблокирован", MessageTypeEnum.Nofication);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage($"За перегляд реклами рівень успішно розблокований", MessageTypeEnum.Nofication);
                        break;
                    default:
                        break;
                }
                this.BtnUnlockForAd.gameObject.SetActive(false);
                this.ConfinueButton.gameObject.SetActive(true);
                this.MarkLevelUnlocked();
                break;
            case ShowResult.Skipped:
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage($"Ad skipped. Level is still locked", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage($"Реклама не просмотрена до конца, уровень по прежнему заблокирован", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage($"Реклама не проглянута до кінця, рівень ще заблокований", MessageTypeEnum.Warning);
                        break;
                    default:
                        break;
                }
                break;
            case ShowResult.Failed:
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage($"There is and error during ad playback. Try again in a moment", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage($"Возникла проблема во время показа рекламы, попробуйте еще раз посмотреть рекламу позже", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage($"Виникла проблема під час показу реклами, спробуйте ще раз подивитися рекламу пізніше", MessageTypeEnum.Warning);
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    private void RestartClick()
    {
        this.Restart();
    }

    private void ContinueClick()
    {
        this.Continue();
    }

    /// <summary>
    /// The side argument decides the outcome. In both-sides mode, 1 is reported as blue and any
    /// other value as red. Otherwise 1 counts as the player's win and anything else as defeat.
    /// </summary>
    private void UnitManager_Victory(int side)
    {
        StartCoroutine(Helper.Wait(1.5f, () =>
        {
            // The level number is read when the delayed callback runs, not when the event fires.
            // It is used only by the defeat branch.
            int levelNumber = LevelInfo.GetCurrentLevel();

            // The unlock button is hidden first, so it reappears only when the defeat branch turns
            // it back on.
            this.BtnUnlockForAd.gameObject.SetActive(false);
            this.Show();
            // In both-sides mode nothing is unlocked and Continue is hidden. For example, side 2
            // with English selected gives "TEAM RED WINS !".
            if (this.LevelConfiguration.AllowPlaceUnitsBothSides)
            {
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        this.TitleText.text = String.Format("TEAM {0} WINS !", side == 1 ? "BLUE" : "RED");
                        break;
                    case LanguageEnum.Russian:
                        this.TitleText.text = String.Format("{0} команда выиграла!", side == 1 ? "Синяя" : "Красная");
                        break;
                    case LanguageEnum.Ukranian:
                        this.TitleText.text = String.Format("{0} команда виграла!", side == 1 ? "Синя" : "Червона");
                        break;
                    default:
                        break;
                }
                this.ConfinueButton.gameObject.SetActive(false);
            }
            else if (side == 1)
            {
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        this.TitleText.text = "VICTORY!";
                        break;
                    case LanguageEnum.Russian:
                        this.TitleText.text = "Победа!";
                        break;
                    case LanguageEnum.Ukranian:
                        this.TitleText.text = "Перемога!";
                        break;
                    default:
                        break;
                }
                // Unlocking happens here, while Continue is left in whatever visibility it already
                // had.
                this.MarkLevelUnlocked();
            }
            else
            {
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        this.TitleText.text = "DEFEAT!";
                        break;
                    case LanguageEnum.Russian:
                        this.TitleText.text = "Поражение!";
                        break;
                    case LanguageEnum.Ukranian:
                        this.TitleText.text = "Поразка!";
                        break;
                    default:
                        break;
                }

                // Level 0 is never offered the ad. From level 1 upward, the button appears only
                // while storage still reports the level as locked; for example, losing locked
                // level 3 shows it.
                if (levelNumber > 0 && !GameStorageManager.IsLevelUnlocked(levelNumber))
                {
                    this.BtnUnlockForAd.gameObject.SetActive(true);
                }
                this.ConfinueButton.gameObject.SetActive(false);
            }
        }));
    }

    /// <summary>
    /// A stalemate uses the same delay and opens the same panel. It hides Continue, does not touch
    /// the unlock button and stores nothing.
    /// </summary>
    private void UnitManager_StaleMate()
    {
        StartCoroutine(Helper.Wait(1.5f, () =>
        {
            this.Show();
            switch (LanguageChangeManager.CurrentLanguage)
            {
                case LanguageEnum.English:
                    this.TitleText.text = "STALEMATE";
                    break;
                case LanguageEnum.Russian:
                    this.TitleText.text = "Безвыходное положение!";
                    break;
                case LanguageEnum.Ukranian:
                    this.TitleText.text = "Безвихідна ситуацiя!";
                    break;
                default:
                    break;
            }
            this.ConfinueButton.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Any level number of 0 or above is stored as unlocked, and -1 or below is ignored. Both the
    /// player-side victory and a finished ad reach storage through this method.
    /// </summary>
    public void MarkLevelUnlocked()
    {
        int levelNumber = LevelInfo.GetCurrentLevel();
        if (levelNumber > -1)
        {
            GameStorageManager.UnlockLevel(levelNumber);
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

    public void Restart()
    {
        // This returns early if Restart or Continue has already started loading.
        if (_loadingSw)
        {
            return;
        }

        _loadingSw = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Continue()
    {
        if (_loadingSw)
        {
            return;
        }

        _loadingSw = true;

        // The flag is set before LoadScene so the value is already in place when the main scene
        // starts loading.
        LevelPersistent.OpenLevelSelect = true; //показать после загрузки
        SceneManager.LoadScene(Consts.Scenes.MainScene);
    }
}
