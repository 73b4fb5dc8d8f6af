/*
 * Builds the level-select grid. It clears the panel and creates one entry per stored level model,
 * wiring each entry's click back here. Playability follows list order: entries are playable up to
 * and including the first locked level, and every entry after it is not. A playable click either
 * opens the coming-soon panel for the last level or starts loading that level's scene. Back
 * returns to the start panel unless a load is already under way.
 */
using Assets.Scripts.Levels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManagerUI : MonoBehaviour
{
    /// <summary>
    /// Экранчик тыка на стартовом экранчике 
    /// </summary>
    private StartPanelUI _startPanelUI;
    /// <summary>
    /// Главный тут панелик
    /// </summary>
    public Transform MainPanelTransform;
    /// <summary>
    /// Блок на прозрачном фоне
    /// </summary>
    public Transform LevelPanelTransform;
    /// <summary>
    /// Префаб кнопки уровня
    /// </summary>
    public LevelEntryUI LevelEntryPrefab;
    /// <summary>
    /// Надпись о загрузке уровня
    /// </summary>
    public Transform LoadingTransform;
    /// <summary>
    /// Назад.. однако
    /// </summary>
    public Button BackButton;

    public StartPanelUI StartPanelUI
    {
        get { return this._startPanelUI ?? (this._startPanelUI = UnityEngine.Object.FindObjectOfType<StartPanelUI>()); }
    }


    private bool _isLoading;

    // Use this for initialization
    private void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
        List<LevelModel> levels = GameStorageManager.AllLevelsModels; //только вначале
        this.GenerateLevels(levels);
        this.BackButton.onClick.AddListener(BackClick);
    }

    private void BackClick()
    {

        if (this._isLoading)
        {
            return;
        }
        this.StartPanelUI.Show();
        this.Hide();

    }

    /// <summary>
    /// Генерить уровни
    /// </summary>
    /// <param name="models"></param>
    public void GenerateLevels(List<LevelModel> models)
    {
        // Destroy takes effect at the end of the frame, so the old entries still exist while the
        // new ones are added.
        Helper.EnumerateChildren(this.LevelPanelTransform,
            t => Destroy(t.gameObject));

        bool canPlay = true;

        // The lambda captures canPlay. Each entry is created before the flag is cleared, so the
        // first locked level stays playable. For example, unlocked, unlocked, locked, locked gives
        // playable, playable, playable, not playable.
        models.ForEach(x =>
                    {
                        LevelEntryUI entry = CreateEntry(x, canPlay);

                        entry.Clicked += Entry_Clicked;

                        if (!x.IsUnlocked)
                        {
                            canPlay = false;
                        }
                    });
    }
    #region private members

    private LevelEntryUI CreateEntry(LevelModel model, bool canPlay)
    {
        LevelEntryUI result = Instantiate(this.LevelEntryPrefab);

        result.transform.SetParent(this.LevelPanelTransform);

        result.Configure(model, canPlay);
        // SetParent keeps the world transform by default, which can change the local scale under a
        // scaled canvas, so the scale is reset to 1 afterward.
        result.transform.localScale = new Vector3(1, 1, 1);
        return result;
    }

    #endregion

    private void Entry_Clicked(LevelEntryUI level)
    {
        if (!level.CanPlay)
        {
            return;
        }
        // Number is compared with the list count, which treats numbers as 0-based positions. With
        // 10 levels, Number 9 opens the panel.
        if (
            level.Model.Number.Equals(
                GameStorageManager.AllLevelsModels.Count - 1)) //если это последний уровень, то не обрабатываем нажатие
        {
            NewLevelComingSoonPanelUI.Instance.ShowPanel(); //показываем окошко
        }
        else
        {
            // The loading guard applies only on this branch, so the coming-soon panel can still
            // open while a scene is loading.
            if (_isLoading)
            {
                return;
            }

            _isLoading = true;
            ShowAd();
            LoadingTransform.gameObject.SetActive(true);

            // The scene name is the LevelScene prefix followed by the number. For example, Number
            // 4 appends "4".
            string levelName = $"{Consts.Scenes.LevelScene}{level.Model.Number}";
            // The level is recorded before LoadScene starts.
            LevelPersistent.SaveLevel(levelName, level.Model.Number);

            SceneManager.LoadScene(levelName);
        }
    }

    private void ShowAd()
    {
    }

    public void Show()
    {
        MainPanelTransform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        MainPanelTransform.gameObject.SetActive(false);
    }
}
