/*
 * Flies diamond icons toward the status bar, and when the first one lands it tweens the diamond
 * counter to the last shown value plus the award.
 */
using UnityEngine;

public sealed class DiamondsEffect : ItemFlyEffect
{
	private StatusBar statusBar;

	protected override void OnAwake()
	{
		statusBar = ServiceLocator.GetService<StatusBar>();
	}

	public void Play(Vector3 from, int diamonds)
	{
		int nextDiamonds = statusBar.LastDiamonds + diamonds;
		// Icon count is half the award, clamped 1 to 20: 1000 gives 20, 7 gives 3 (3.5 truncated),
		// 0 gives 1.
		int itemCount = (int)Mathf.Clamp(diamonds * 0.5f, 1f, 20f);
		PlayFlying(from, itemCount, delegate(float delay)
		{
			statusBar.diamondsNumber.SetValue(nextDiamonds, tween: true, delay);
		});
	}
}
