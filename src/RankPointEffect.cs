/*
 * Flies icons from a point to the status bar and, via the flight callback, tweens the bar's rank
 * points up by the given amount.
 */
using UnityEngine;

public sealed class RankPointEffect : ItemFlyEffect
{
    private StatusBar statusBar;

    protected override void OnAwake()
    {
        statusBar = ServiceLocator.GetService<StatusBar>();
    }

    public void Play(Vector3 from, int rankPoint)
    {
        // 다시 되돌리지 않음
        var nextRankPoint = statusBar.LastRankPoint + rankPoint;
        // The icon count is half the points, clamped to 1 through 20 and truncated: 7 points give
        // 3 icons, while 1000 give 20.
        var amount = (int) Mathf.Clamp(rankPoint * 0.5f, 1.0f, 20.0f);

        PlayFlying(from, amount, delay =>
        {
            statusBar.SetRankPoint(nextRankPoint, true, delay);
        });
    }
}
