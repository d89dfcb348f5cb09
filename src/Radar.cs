/*
 * Draws nearby enemies as dots on a circular radar centred on the player. A coroutine started in
 * Start refreshes every 0.08 s. Each refresh reads the player's position, keeping the last known
 * one when there is no current player, sends every dot from the previous refresh back to the pool,
 * and places a pooled dot for each enemy within maxDistance. The pool starts with 20 inactive
 * clones and grows when needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class Radar : MonoBehaviour
{
	public RectTransform background;

	public GameObject pointObjTemplate;

	public float pixelRadius = 80f;

	public float maxDistance = 20f;

	/// <summary>
	/// Inactive dots ready for reuse.
	/// </summary>
	private readonly Queue<RectTransform> pointObjPool = new Queue<RectTransform>();

	/// <summary>
	/// Dots shown by the last refresh; they go back to the pool at the start of the next one.
	/// </summary>
	private readonly Queue<RectTransform> activePointObjs = new Queue<RectTransform>();

	private AirplaneManager airplaneManager;

	private EnemyManager enemyManager;

	/// <summary>
	/// Last seen player position, so the radar stays centred where the player was after the player
	/// is gone. It starts at zero.
	/// </summary>
	private Vector2 lastPlayerPosition;

	private void Awake()
	{
		airplaneManager = ServiceLocator.GetService<AirplaneManager>();
		enemyManager = ServiceLocator.GetService<EnemyManager>();
		// Hiding the template first means every clone starts inactive.
		pointObjTemplate.gameObject.SetActive(false);
		for (int i = 0; i < 20; i++)
		{
			RectTransform item = _CreatePointObj();
			PoolPointObj(item);
		}
	}

	private void Start()
	{
		StartCoroutine(TimedUpdateRadar());
	}

	private IEnumerator TimedUpdateRadar()
	{
		while (true)
		{
			Vector2 playerPos = UpdatePlayerPosition();
			UpdateRadar(playerPos);
			yield return new WaitForSeconds(0.08f);
		}
	}

	private RectTransform PickPointObj()
	{
		RectTransform rectTransform;
		if (pointObjPool.Count > 0)
		{
			rectTransform = pointObjPool.Dequeue();
		}
		else
		{
			rectTransform = _CreatePointObj();
		}
		rectTransform.gameObject.SetActive(true);
		return rectTransform;
	}

	private RectTransform _CreatePointObj()
	{
		// Clones are parented to background and reset to its centre with unit scale and no
		// rotation.
		RectTransform pointObj = Instantiate(pointObjTemplate, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
		pointObj.SetParent(background);
		pointObj.localPosition = Vector3.zero;
		pointObj.localScale = Vector3.one;
		pointObj.localRotation = Quaternion.identity;
		return pointObj;
	}

	private void PoolPointObj(RectTransform pointObj)
	{
		pointObj.gameObject.SetActive(false);
		pointObjPool.Enqueue(pointObj);
	}

	private Vector2 UpdatePlayerPosition()
	{
		Player currentPlayer = airplaneManager.CurrentPlayer;
		if (currentPlayer)
		{
			lastPlayerPosition = currentPlayer.transform.position.ToVec2();
		}
		return lastPlayerPosition;
	}

	private void UpdateRadar(Vector2 playerPos)
	{
		while (activePointObjs.Count > 0)
		{
			RectTransform pointObj = activePointObjs.Dequeue();
			PoolPointObj(pointObj);
		}
		foreach (Enemy enemy in enemyManager.Enemies)
		{
			Vector2 offset = enemy.transform.position.ToVec2() - playerPos;
			float magnitude = offset.magnitude;
			// An enemy exactly at maxDistance is kept and sits on the rim.
			if (!(magnitude > maxDistance))
			{
				float ratio = magnitude / maxDistance;
				Vector2 normalized = offset.normalized;
				RectTransform rectTransform = PickPointObj();
				// Distance maps linearly onto the radius: with maxDistance 20 and pixelRadius 80,
				// an enemy 5 units east sits 20 px right of centre. An enemy at the player's
				// position sits at the centre.
				rectTransform.anchoredPosition = normalized * ratio * pixelRadius;
				activePointObjs.Enqueue(rectTransform);
			}
		}
	}
}
