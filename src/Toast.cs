/*
 * Shows queued messages one at a time with a polling coroutine. Each message is made visible, held
 * for its duration, hidden, and then followed by a 0.4 s pause. Start marks the group as permanent
 * before the loop begins.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public sealed class Toast : MonoBehaviour
{
    public TransitionGroup transitionGroup;
    public TextMeshProUGUI messageText;

    private readonly Queue<ToastMessage> queue = new Queue<ToastMessage>();

    private void Start()
    {
        transitionGroup.SetIsPermanentInstance(true);
        StartCoroutine(ProcessQueue());
    }

    public void Enqueue(string message, float duration = 1.0f)
    {
        // The duration argument replaces ToastMessage's default, so a message without one stays 1
        // s.
        queue.Enqueue(new ToastMessage() { message = message, duration = duration });
    }

    private IEnumerator ProcessQueue()
    {
        while (true)
        {
            // 큐가 비었으면 잠시 대기
            if (queue.Count <= 0)
            {
                // An empty queue is checked again every 0.2 s.
                yield return new WaitForSeconds(0.2f);
                continue;
            }

            // 토스트 pop
            ToastMessage toast = queue.Dequeue();
            
            transitionGroup.SetVisible(true);
            messageText.text = toast.message;
            yield return new WaitForSeconds(toast.duration);
            transitionGroup.SetVisible(false);
            // Gives the hide transition time before the next message's text replaces this one.
            yield return new WaitForSeconds(0.4f);
        }
    }
}
