/*
 * Shows an integer counter that either sets its text at once or counts up over 0.4 s after an
 * optional delay. LastValue is the latest target, updated at once even while a tween is running.
 */
using ActionEngine;
using TMPro;
using UnityEngine;

public sealed class StatusBarNumber : MonoBehaviour
{
    public TextMeshProUGUI valueText;

    private int lastValue;
    private float curValue;

    public int LastValue => lastValue;
    
    private readonly ActionInstance actionInstance = new ActionInstance();

    public void SetValue(int newValue, bool tween = true, float delay = 0)
    {
        // Stops any earlier count so that two tweens never write the text at the same time.
        actionInstance.Kill();

        if (tween)
        {
            // The count starts from the previous target, so an interrupted tween resumes from that
            // target rather than from the number on screen.
            curValue = lastValue;
            AE.EnqueueAsForever(AE.Sequence(
                AE.Delay(delay),
                AE.Tween(() => curValue, 
                    (x) =>
                    {
                        curValue = x;
                        valueText.text = ((int) curValue).ToString();
                    }, newValue, 0.4f)), actionInstance).Play(false);
        }
        else
        {
            valueText.text = newValue.ToString();
        }
        
        lastValue = newValue;
    }
}
