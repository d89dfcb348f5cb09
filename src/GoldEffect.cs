/*
 * Flies gold icons toward the status bar, and when the first one lands it tweens the gold counter
 * to the last shown value plus the award.
 */
using UnityEngine;

public sealed class GoldEffect : ItemFlyEffect
{
	private StatusBar statusBar;

	protected override void OnAwake()
	{
		statusBar = ServiceLocator.GetService<StatusBar>();
	}

	public void Play(Vector3 from, int golds)
	{
		int nextGolds = statusBar.LastGolds + golds;
		// Half the award, clamped 1 to 20: 1000 gold gives 20 icons and 3 gold gives 1.
		int itemCount = (int)Mathf.Clamp(golds * 0.5f, 1f, 20f);
		PlayFlying(from, itemCount, delegate(float delay)
		{
			statusBar.goldsNumber.SetValue(nextGolds, tween: true, delay);
		});
	}
}
