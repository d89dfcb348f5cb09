/*
 * Base for pooled UI effects where items burst from a point and fly to a destination. Awake hides
 * the template, pre-creates 20 clones into the pool, then calls OnAwake for subclasses. PlayFlying
 * takes items from the pool, gives each a random burst, a hold and an eased flight to destination,
 * and returns each one to the pool when its own sequence ends. A callback gets the delay until the
 * first item lands, so the caller can time its counter tween.
 */
using System;
using System.Collections.Generic;
using ActionEngine;
using UnityEngine;

public abstract class ItemFlyEffect : MonoBehaviour
{
	public GameObject itemSource;

	public Transform destination;

	/// <summary>
	/// Idle items, kept inactive. An item leaves while flying and is enqueued again by the last
	/// script step of its sequence.
	/// </summary>
	private Queue<RectTransform> itemPool = new Queue<RectTransform>();

	private void Awake()
	{
		// Hiding the template first means every clone starts inactive and the template itself is
		// never shown.
		itemSource.gameObject.SetActive(false);
		for (int i = 0; i < 20; i++)
		{
			PoolItem(CreateItem());
		}
		OnAwake();
	}

	protected virtual void OnAwake()
	{
	}

	protected void PlayFlying(Vector3 from, int itemCount, Action<float> OnFirstItemEnd)
	{
		// Y of (1,1,1) taken as a direction (w is 0, so translation drops out); with no rotation
		// this is the world Y scale, e.g. 0.5 under a canvas scaled by half.
		float scale = (transform.localToWorldMatrix * Vector3.one).y;
		ParallelAction parallelAction = AE.Parallel();
		// At most 20 items fly even though the pool can grow. A count of 0 or less creates no
		// items and never calls the callback.
		int count = Mathf.Min(itemCount, 20);
		for (int i = 0; i < count; i++)
		{
			RectTransform pooledItem = GetPooledItem();
			pooledItem.position = from;
			pooledItem.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-50f, 50f));
			// Each item starts invisible at the origin with a random tilt, then scales to 1 while
			// it bursts out to endPos.
			pooledItem.localScale = Vector3.zero;
			Vector3 endPos = from;
			// Scatter of up to 100 local units per axis, multiplied by scale so it stays the same
			// on screen at any canvas size.
			endPos.x += UnityEngine.Random.Range(-100f, 100f) * scale;
			endPos.y += UnityEngine.Random.Range(-100f, 100f) * scale;
			float startDelay = UnityEngine.Random.Range(0f, 0.2f);
			float flyTime = UnityEngine.Random.Range(0.4f, 0.6f);
			if (i == 0)
			{
				// Start delay + fly time + 0.45, which is the 0.15 burst plus the 0.3 hold before
				// the fly.
				OnFirstItemEnd(startDelay + flyTime + 0.45f);
			}
			float startX = endPos.x;
			// X is driven by a custom tween over xProgress so destination.position.x is read again
			// on every step. Y goes through AEMoveY, whose target is read once when the sequence
			// is built.
			float xProgress = 0f;
			// For each item: wait startDelay, scale in over 0.1 s with a 0.15 s QuadOut burst,
			// hold 0.3 s, then over flyTime rotate upright within 70% of it, fly to destination
			// and shrink to 0.8 from 90% of flyTime, and finally return to the pool.
			SequenceAction action = AE.Sequence(AE.Delay(startDelay), AE.Parallel(pooledItem.AEScale(1f, 0.1f), pooledItem.AEMove(endPos, 0.15f).SetEasing(Easings.QuadOut)), AE.Delay(0.3f), AE.Parallel(pooledItem.AERotate(Vector3.zero, flyTime * 0.7f), AE.Tween(() => xProgress, delegate(float p)
			{
				xProgress = p;
				pooledItem.position = pooledItem.position.SetX(Mathf.Lerp(startX, destination.position.x, p));
			}, 1f, flyTime).SetEasing(Easings.QuadIn), pooledItem.AEMoveY(destination.position.y, flyTime).SetEasing(Easings.QuadIn), AE.Sequence(AE.Delay(flyTime * 0.9f), pooledItem.AEScale(0.8f, 0.1f).SetEasing(Easings.BackOut))), AE.Script(delegate
			{
				PoolItem(pooledItem);
			}));
			parallelAction.AddAction(action);
		}
		// Every item's sequence runs inside one parallel action, so the items fly together and
		// each returns itself to the pool on its own.
		AE.EnqueueAsForever(parallelAction).Play();
	}

	private RectTransform GetPooledItem()
	{
		if (itemPool.Count > 0)
		{
			RectTransform rectTransform = itemPool.Dequeue();
			rectTransform.gameObject.SetActive(true);
			return rectTransform;
		}
		// An empty pool grows without limit rather than failing; the clone of the hidden template
		// is shown like a pooled item.
		RectTransform item = CreateItem();
		item.gameObject.SetActive(true);
		return item;
	}

	private void PoolItem(RectTransform item)
	{
		item.gameObject.SetActive(false);
		itemPool.Enqueue(item);
	}

	private RectTransform CreateItem()
	{
		// Clones go under this object with their local values kept, and are reset to unit scale
		// and no rotation. Cloning the inactive template gives inactive clones.
		RectTransform item = Instantiate(itemSource).GetComponent<RectTransform>();
		item.SetParent(transform, worldPositionStays: false);
		item.localScale = Vector3.one;
		item.localRotation = Quaternion.identity;
		return item;
	}
}
