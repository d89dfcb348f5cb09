/*
 * Rating prompt. Show stores a one-shot callback and displays the canvas. The yes button opens
 * RATE_URL. Both buttons log an event, hide the canvas and pass the callback whether the player
 * chose to rate.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class RateCanvas : CanvasBase
{
    public delegate void RateCanvasHandler(bool didRate);

    public const string RATE_URL = "https://play.google.com/store/apps/details?id=com.lanvano.skyfightersio";

    public Button yesButton;
    public Button noButton;

    RateCanvasHandler onClose;

    protected override void OnAwake()
    {
        base.OnAwake();

        yesButton.onClick.AddListener(HandleYesClick);
        noButton.onClick.AddListener(HandleNoClick);
    }

    public void Show(RateCanvasHandler onClose)
    {
        this.onClose = onClose;
        SetVisible(true);

        CustomEvents.CustomEvent("rate_show");
    }

    void Close(bool didRate)
    {
        SetVisible(false);

        if (onClose != null)
        {
            onClose(didRate);
            // Clearing the callback after the call means a second Close before the next Show does
            // not invoke it again.
            onClose = null;
        }
    }

    void HandleYesClick()
    {
        Application.OpenURL(RATE_URL);

        CustomEvents.CustomEvent("rate_yes");
        Close(didRate: true);
    }

    void HandleNoClick()
    {
        CustomEvents.CustomEvent("rate_no");
        Close(didRate: false);
    }
}
