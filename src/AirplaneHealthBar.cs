/*
 * Sizes a UI bar to the airplane's health fraction. It listens to the health-changed event only
 * while enabled, and syncs once on enable so the bar is right straight away.
 */
using UnityEngine;

public sealed class AirplaneHealthBar : MonoBehaviour
{
	public AirplaneHealth airplaneHealth;

	public float maxWidth = 100f;

	private RectTransform rectTr;

	private void Awake()
	{
		rectTr = GetComponent<RectTransform>();
	}

	private void OnEnable()
	{
		airplaneHealth.OnHealthChanged += SyncHealthBar;
		SyncHealthBar();
	}

	private void OnDisable()
	{
		airplaneHealth.OnHealthChanged -= SyncHealthBar;
	}

	private void SyncHealthBar()
	{
		// With health 50 of 200 and maxWidth 100 the width is 25; the clamp keeps negative health
		// at 0 and overheal at maxWidth.
		float width = Mathf.Clamp(airplaneHealth.Health / airplaneHealth.MaxHealth * maxWidth, 0f, maxWidth);
		rectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}
}
