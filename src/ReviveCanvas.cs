/*
 * Countdown for a revive offer. The bar shrinks from its parent's full width to zero over the
 * timeout. Half a second later the callback runs, unless Hide or StopTimer stopped the coroutine
 * first.
 */
using System.Collections;
using UnityEngine;

public sealed class ReviveCanvas : CanvasBase
{
    public RectTransform bar;

    float timerWidth;

    protected override void OnAwake()
    {
        base.OnAwake();
        // The parent's width is read once here as the full bar length, so later resizes of the
        // parent are not picked up.
        timerWidth = bar.parent.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void Show(float timeout, System.Action onTimeout)
    {
        SetVisible(true);
        StartCoroutine(PlayTimer(timeout, onTimeout));
    }

    public void Hide()
    {
        StopTimer();
        SetVisible(false);
    }

    public void StopTimer()
    {
        StopAllCoroutines();
    }

    IEnumerator PlayTimer(float timeout, System.Action onTimeout)
    {
        float start = Time.time;
        while (true)
        {
            // For example, a timeout of 5 with 2 seconds elapsed gives t = 0.4 and a bar at 60%
            // width. The clamp holds the bar at zero once time is up.
            float t = Mathf.Clamp01((Time.time - start) / timeout);
            SetTimerProgress(1f - t);

            if (t >= 1f)
                break;

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        // Stopping the coroutine before this line, through StopAllCoroutines, means the callback
        // never runs.
        onTimeout?.Invoke();
    }

    private void SetTimerProgress(float p)
    {
        bar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Clamp01(p) * timerWidth);
    }
}
