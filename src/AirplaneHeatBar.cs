/*
 * Shows the shooter's heat as a UI bar width, tinted heatColor while the shooter reports heat
 * sleeping and normalColor otherwise. It listens to the heat-changed event while enabled and syncs
 * once on enable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public sealed class AirplaneHeatBar : MonoBehaviour
{
	public AirplaneShooterController shooterController;

	public float maxWidth = 100f;

	public Color normalColor;

	public Color heatColor;

	private RectTransform rectTr;

	private Image image;

	private void Awake()
	{
		rectTr = GetComponent<RectTransform>();
		image = GetComponent<Image>();
	}

	private void OnEnable()
	{
		shooterController.OnHeatChanged += SyncUi;
		SyncUi();
	}

	private void OnDisable()
	{
		shooterController.OnHeatChanged -= SyncUi;
	}

	private void SyncUi()
	{
		// Heat is read as a 0-to-1 fraction: 0.4 with maxWidth 100 gives 40, and values outside
		// that range are clamped.
		float width = Mathf.Clamp(shooterController.Heat * maxWidth, 0f, maxWidth);
		image.color = shooterController.IsHeatSleeping ? heatColor : normalColor;
		rectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}
}
