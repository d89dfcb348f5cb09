/*
 * Makes a horizontal ScrollRect snap to one child item at a time. After a drag ends, a coroutine
 * watches the normalized position until the glide slows down. It then stops the inertia and tweens
 * to the nearest item. Item positions are evenly spaced from 0 to 1, and every change of the
 * current index is reported through OnCurrentIndexChanged. Starting a new drag cancels both the
 * snap tween and the watching coroutine.
 */
using System;
using System.Collections;
using ActionEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public sealed class ScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public event Action<int> OnCurrentIndexChanged;

    private readonly ActionInstance actionInstance = new ActionInstance();
    /// <summary>
    /// A value of -1 means that no item has been selected yet, so the first _SetCurrentIndex call
    /// always raises the event.
    /// </summary>
    private int currentIndex = -1;
    private ScrollRect scrollRect;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    private void Start()
    {
        // Sizes the viewport to the first child's width so that one item fills the view.
        SyncViewportSize();
    }

    private void SyncViewportSize()
    {
        GameObject item = GetItem(0);
        if (item == null)
        {
            Debug.LogWarning("Can't find an item to sync viewport", this);
            return;
        }

        RectTransform rectTr = item.GetComponent<RectTransform>();
        scrollRect.viewport.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTr.sizeDelta.x);
    }

    public int GetActiveItemIndex()
    {
        return currentIndex;
    }

    public GameObject GetActiveItem()
    {
        GameObject item = GetItem(currentIndex);
        return item ? item.gameObject : null;
    }

    public int GetItemCount()
    {
        return scrollRect.content.childCount;
    }

    public GameObject GetItem(int index)
    {
        if (index < 0 || index >= scrollRect.content.childCount)
            return null;

        return scrollRect.content.GetChild(index).gameObject;
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // 스냅 끊기
        actionInstance.Kill();

        // 관성 끊기
        StopAllCoroutines();
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        StartCoroutine(Snap());
    }

    /// <summary>
    /// Samples the position once per frame, keeping the current index up to date while the content
    /// glides. It leaves the loop when the speed falls to 0.25 normalized units per second or less.
    /// </summary>
    private IEnumerator Snap()
    {
        int itemCount = scrollRect.content.childCount;

        // 이전 스냅을 끊음
        actionInstance.Kill();

        while (true)
        {
            float oldPos = scrollRect.horizontalNormalizedPosition;
            yield return null;
            float newPos = scrollRect.horizontalNormalizedPosition;

            // 움직인 거리 / 걸린 시간
            float velocity = Mathf.Abs(newPos - oldPos) / Time.deltaTime;

            // 중간에 멈추면 다시 계산
            int index = _AdjustIndex(newPos, itemCount);
            _SetCurrentIndex(index);

            const float snapVelocityThreshold = 0.25f;
            if (velocity <= snapVelocityThreshold)
                break;
        }

        // NOTE: Zero-out velocity so it doesn't glide away due to the scroll
        scrollRect.StopMovement();

        // 이전 스냅을 끊음
        actionInstance.Kill();

        // 정 위치 계산
        int adjustedIndex = _AdjustIndex(scrollRect.horizontalNormalizedPosition, itemCount);
        // Recomputed after StopMovement because the position may have changed since the last
        // sample.
        float newNormalizedPosition = GetItemPos(adjustedIndex);

        // 스냅 시작
        const float snapTime = 0.15f;
        AE.Play(AE.Tween(() => scrollRect.horizontalNormalizedPosition,
                x => scrollRect.horizontalNormalizedPosition = x, newNormalizedPosition, snapTime)
            .SetEasing(Easings.QuadOut), actionInstance);
        _SetCurrentIndex(adjustedIndex);
    }
    

    /// <summary>
    /// Jumps to the item immediately with no tween.
    /// </summary>
    public void SetActiveItem(int index)
    {
        scrollRect.horizontalNormalizedPosition = GetItemPos(index);
        _SetCurrentIndex(index);
    }

    /// <summary>
    /// Animates to the item over 0.5 s and reports the index at the start of the tween.
    /// </summary>
    public void ScrollTo(int index)
    {
        actionInstance.Kill();

        float newNormalizedPosition = GetItemPos(index);
        AE.Play(AE.Tween(() => scrollRect.horizontalNormalizedPosition,
            x => scrollRect.horizontalNormalizedPosition = x, newNormalizedPosition,
            0.5f).SetEasing(Easings.QuadOut), actionInstance);
        _SetCurrentIndex(index);
    }

    /// <summary>
    /// Item i of n sits at i/(n-1); with 5 items, index 2 gives 0.5. A single item sits at 0.
    /// </summary>
    private float GetItemPos(int index)
    {
        int itemCount = scrollRect.content.childCount;
        return itemCount > 1 ? (float) index / (itemCount - 1) : 0f;
    }

    private static int _AdjustIndex(float pos, int itemCount)
    {
        int lastIndex = itemCount - 1;
        // Maps a position to the nearest item index. With 5 items, 0.6 gives 2.4 + 1 = 3.4, which
        // rounds to 3 and then becomes index 2. The clamp keeps overscroll positions below 0 or
        // above 1 on the first or last item.
        return Mathf.Clamp(Mathf.RoundToInt(pos * (itemCount - 1) + 1) - 1, 0, lastIndex);
    }

    private void _SetCurrentIndex(int newIndex)
    {
        // Equal indices raise no event. The comparison uses the index before it is clamped.
        if (currentIndex == newIndex)
            return;

        int lastIndex = scrollRect.content.childCount - 1;
        currentIndex = Mathf.Clamp(newIndex, 0, lastIndex);
        OnCurrentIndexChanged?.Invoke(currentIndex);
    }
}
