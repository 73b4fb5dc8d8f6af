/*
 * Represents one level button. Configure stores the model and the play flag, then sets the lock
 * sprite and the number shown. Any click raises Clicked with the entry itself, whether or not it
 * is playable, so the listener has to check CanPlay.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelEntryUI : MonoBehaviour, IPointerClickHandler
{
    public Sprite LockedSprite;
    public Sprite UnlockedSprite;

    private Image _lockedImage;
    private Text _numberText;

    public LevelModel Model { get; private set; }

    public bool CanPlay { get; private set; }

    public Image LockedImage
    {
        // GetComponentInChildren also searches this object itself, so an Image on the root is
        // found before any child's Image.
        get { return this._lockedImage ?? (this._lockedImage = base.GetComponentInChildren<Image>()); }
    }

    public Text NumberText
    {
        get { return this._numberText ?? (this._numberText = base.GetComponentInChildren<Text>()); }
    }

    public event Action<LevelEntryUI> Clicked;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (this.Clicked != null)
        {
            this.Clicked(this);
        }
    }

    public void Configure(LevelModel model, bool canPlay)
    {
        this.Model = model;
        this.CanPlay = canPlay;

        this.Refresh();
    }

    private void Refresh()
    {
        this.LockedImage.sprite = this.CanPlay ? this.UnlockedSprite : this.LockedSprite;
        // Numbers are stored from 0 but shown from 1, so model 0 is labelled "1".
        this.NumberText.text = (this.Model.Number + 1).ToString();
    }
}
