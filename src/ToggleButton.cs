/*
 * Each click of the Button on the same object flips IsOn, raises StatusChanged with the new value
 * and then updates the sprite. Enable and Disable change only whether the button can be clicked,
 * not IsOn.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public bool IsOn;

    public Sprite OnSprite;
    public Sprite OffSprite;

    public Image ToggleImage;

    private Button _button;
    public Button Button
    {
        get { return this._button ?? (this._button = base.GetComponent<Button>()); }
    }

    // Use this for initialization
    private void Start()
    {
        this.Button.onClick.AddListener(ToggleClick);
        // This syncs the sprite with IsOn as set in the inspector, without raising StatusChanged.
        this.Refresh();
    }

    private void ToggleClick()
    {
        this.IsOn = !IsOn;
        // Listeners receive the new value before the sprite changes.
        this.StatusChanged?.Invoke(this, this.IsOn);
        this.Refresh();
    }

    public event System.Action<ToggleButton, bool> StatusChanged;

    private void Refresh()
    {
        // Refresh does nothing unless the image and both sprites are assigned, so a missing sprite
        // leaves the current image unchanged.
        if (this.ToggleImage && this.OnSprite && this.OffSprite)
        {
            this.ToggleImage.sprite = this.IsOn ? this.OnSprite : this.OffSprite;
        }
    }

    public void Enable()
    {
        this.Button.interactable = true;
    }

    public void Disable()
    {
        this.Button.interactable = false;
    }
}
