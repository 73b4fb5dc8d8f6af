using UnityEngine;

/// <summary>
/// Panel shown instead of loading a scene when the last level is picked.
/// </summary>
public class NewLevelComingSoonPanelUI : MonoBehaviour
{
    public static NewLevelComingSoonPanelUI Instance { get; private set; }

    public Transform MainPanelTransform;

    void Awake()
    {
        Instance = this;
    }

    public void ShowPanel()
    {
        this.MainPanelTransform.gameObject.SetActive(true);
    }
}
