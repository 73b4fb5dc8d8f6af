/*
 * Pops up one colored message that hides itself after FadeTime seconds. Start stores this instance
 * in a static field, so any code can call ShowMessage without a reference. Calls made before
 * Start, or after the box is destroyed, are dropped silently.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxUI : MonoBehaviour
{
    public Transform MainPanelTransform;

    public Text MessageText;

    public Color NotificationColor;
    public Color WarningColor;
    public Color ErrorColor;

    public float FadeTime = 2f;

    /// <summary>
    /// Only one box is reachable. If several exist, the one whose Start ran last receives the
    /// messages.
    /// </summary>
    private static MessageBoxUI _messageBoxUI;

    private void Start()
    {
        _messageBoxUI = this;
    }

    private void OnDestroy()
    {
        // Clears the static reference so ShowMessage does nothing after the box is destroyed, unless
        // a newer box has already taken over.
        if (_messageBoxUI == this)
            _messageBoxUI = null;
    }

    /// <summary>
    /// The message type defaults to a notification when it is not given.
    /// </summary>
    public static void ShowMessage(string text, MessageTypeEnum messageType = MessageTypeEnum.Nofication)
    {
        if (_messageBoxUI == null)
        {
            return;
        }
        _messageBoxUI.Show(text, messageType);
    }

    public void Show(string text = "", MessageTypeEnum messageType = MessageTypeEnum.Nofication)
    {
        MainPanelTransform.gameObject.SetActive(true);
        MessageText.color = MessageEnumToColor(messageType);
        MessageText.text = text;

        // Stops the earlier hide timer, so a message shown 1.5 s after the last one still stays up
        // the full FadeTime instead of vanishing 0.5 s later.
        this.StopAllCoroutines();
        this.StartCoroutine(HideCor());
    }

    private IEnumerator HideCor()
    {
        yield return new WaitForSeconds(FadeTime);
        Hide();
    }

    public void Hide()
    {
        this.MainPanelTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any value outside the three listed cases falls back to the notification color.
    /// </summary>
    public Color MessageEnumToColor(MessageTypeEnum messageType)
    {
        switch (messageType)
        {
            case MessageTypeEnum.Nofication:
                return NotificationColor;
            case MessageTypeEnum.Warning:
                return WarningColor;
            case MessageTypeEnum.Error:
                return ErrorColor;
            default:
                return NotificationColor;
        }
    }
}
