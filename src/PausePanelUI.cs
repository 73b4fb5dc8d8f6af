/*
 * Pause overlay. Opening it freezes time through TimeManagerUI and hides the time controls.
 * Closing it can bring the controls back and resume play at normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanelUI : MonoBehaviour
{
    public Transform MainPanel;

    /// <summary>
    /// Set once a return to the main scene starts, so repeated clicks do not load the scene twice.
    /// </summary>
    private bool _isLoading;

    private TimeManagerUI _timeManagerUI;
    public TimeManagerUI TimeManagerUI =>
        _timeManagerUI ?? (_timeManagerUI = FindObjectOfType<TimeManagerUI>());

    public void ShowMenu()
    {
        if(this._isLoading)
        {
            return;
        }

        this._isLoading = true;
        SceneManager.LoadScene(Consts.Scenes.MainScene);
    }

    public void Show()
    {
        MainPanel.gameObject.SetActive(true);
        TimeManagerUI.Pause();
        TimeManagerUI.Hide();
    }

    /// <summary>
    /// When showTimePanel is false, time stays paused and the time controls stay hidden.
    /// </summary>
    public void Hide(bool showTimePanel)
    {
        MainPanel.gameObject.SetActive(false);
        if (showTimePanel)
        {
            TimeManagerUI.Show();
            TimeManagerUI.Play();
        }
    }
}
