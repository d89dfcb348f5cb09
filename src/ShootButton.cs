/*
 * Turns pointer down and up on this UI element into OnButtonDown and OnButtonUp events. Each
 * pointer event is marked as used after listeners run.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class ShootButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public event Action OnButtonDown;
    public event Action OnButtonUp;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        OnButtonDown?.Invoke();
        eventData.Use();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        OnButtonUp?.Invoke();
        eventData.Use();
    }
}
