/*
 * Displays one result value, either a mm:ss time or a number, with an optional count-up tween. It
 * can also show a best marker that pulses after a short delay. Separate action handles for the
 * number and the marker let each be cancelled on its own.
 */
using ActionEngine;
using TMPro;
using UnityEngine;

public sealed class ResultRow : MonoBehaviour
{
    private readonly ActionInstance actionInstance = new ActionInstance();
    private readonly ActionInstance numberActionInstance = new ActionInstance();

    public TextMeshProUGUI valueText;
    public Transform bestTr;

    public void SetTime(int seconds, bool isBest)
    {
        ClearAll();

        // For example, 125 seconds gives 2 and 5, which are shown as 02:05.
        int min = seconds / 60;
        int sec = seconds % 60;
        SetValue(string.Format("{0:00}:{1:00}", min, sec));
        SetBest(isBest);
    }

    public void SetNumber(int value, bool isBest, bool tween = false)
    {
        // Stops any running count-up first so that an older tween cannot overwrite the new value.
        ClearAll();

        if (tween)
        {
            // Counts up from 0 to value over 0.5 s, showing each intermediate float truncated to
            // an int.
            float current = 0.0f;
            AE.Play(AE.Tween(() => current, x =>
            {
                current = x;
                SetValue(((int) x).ToString());
            }, value, 0.5f), numberActionInstance);
        }
        else
        {
            SetValue(value.ToString());
        }

        SetBest(isBest);
    }

    private void ClearAll()
    {
        numberActionInstance.Kill();
    }

    private void SetValue(string value)
    {
        valueText.text = value;
    }

    private void SetBest(bool isBest)
    {
        // Kills the previous pulse before the marker is shown or hidden again.
        actionInstance.Kill();
        bestTr.gameObject.SetActive(isBest);
        if (isBest)
        {
            // Waits 0.5 s, then scales the marker to 1.05 and back to 1.0 in 0.1 s each.
            AE.Play(AE.Sequence(AE.Delay(0.5f), bestTr.AEScale(1.05f, 0.1f), bestTr.AEScale(1.0f, 0.1f)), actionInstance);
        }
    }
}
