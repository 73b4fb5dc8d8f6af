/*
 * Shows a hidden panel after repeated clicks on a caller button; a matching entry in the panel
 * unlocks all levels and closes it. A coroutine clears the click count every five seconds, so the
 * clicks must arrive between two resets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GodModeUI : MonoBehaviour
{
    public Button EnableGodCaller;
    public Transform GodModePanel;
    public InputField GodModePassInput;
    public Button GodModeAcceptButton;
    public Button ClosePanelButton;

    private int _callClick = 0;

	void Start () {
	    EnableGodCaller.onClick.AddListener(GodModeCallerBtnClick);
        GodModeAcceptButton.onClick.AddListener(GodModeAcceptClick);
        ClosePanelButton.onClick.AddListener(Close);
        // The coroutine runs for the component's whole lifetime.
        StartCoroutine(ResetLooper());
	}

    private void GodModeAcceptClick()
    {
        if (GodModePassInput.text == "<GOD_MODE_PASSWORD>")
        {
            GodMode.UnlockAllLevels();
            Close();
        }
    }

    private void GodModeCallerBtnClick()
    {
        _callClick++;
        // The eleventh click opens the panel; later clicks only set it active again.
        if (_callClick > 10)
        {
            ShowGodModePanel();
        }
    }

    IEnumerator ResetLooper()
    {
        while (true)
        {
            // Resets happen on a fixed period, not five seconds after the first click, so a burst
            // that crosses a reset starts counting from zero.
            yield return new WaitForSeconds(5);
            _callClick = 0;
        }
    }

    private void ShowGodModePanel()
    {
        GodModePanel.gameObject.SetActive(true);
    }

    public void Close()
    {
        GodModePanel.gameObject.SetActive(false);
    }
}
