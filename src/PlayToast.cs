/*
 * Shows queued toast messages one at a time. The Enqueue methods add a message. A coroutine
 * started on enable checks the queue every 0.1 s, shows each message with an optional coloured
 * compliment line for its duration, hides it, and waits 0.5 s before the next.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Data for one toast. The compliment is optional and duration is the time shown, in seconds.
/// </summary>
public sealed class PlayToastMessage
{
	public string message;

	public string compliement;

	public Color compliementColor;

	public float duration = 0.5f;
}
public sealed class PlayToast : MonoBehaviour
{
	public TextMeshProUGUI complimentText;

	public TextMeshProUGUI toastText;

	public TransitionGroup transitionGroup;

	private readonly Queue<PlayToastMessage> queue = new Queue<PlayToastMessage>();

	/// <summary>
	/// Kill toasts stay up 0.93 s. Without a compliment, only the main line shows.
	/// </summary>
	public void EnqueueKill(string planeName, string compliment = null, Color complimentColor = default(Color))
	{
		queue.Enqueue(new PlayToastMessage
		{
			message = $"You Killed {planeName.KeepShort(7)}",
			compliement = compliment,
			compliementColor = complimentColor,
			duration = 0.93f
		});
	}

	public void EnqueueText(string text, float duration = 0.9f)
	{
		queue.Enqueue(new PlayToastMessage
		{
			message = text,
			duration = duration
		});
	}

	private void OnEnable()
	{
		// Hidden without a tween so a re-enabled toast never starts half visible.
		transitionGroup.Hide(tween: false);
		StartCoroutine(ProcessQueue());
	}

	private IEnumerator ProcessQueue()
	{
		while (true)
		{
			if (queue.Count > 0)
			{
				PlayToastMessage playToastMessage = queue.Dequeue();
				bool hasCompliment = !playToastMessage.compliement.IsEmpty();
				// When the compliment is empty its text object is hidden and keeps its old text
				// and colour.
				complimentText.gameObject.SetActive(hasCompliment);
				toastText.text = playToastMessage.message;
				if (hasCompliment)
				{
					complimentText.text = playToastMessage.compliement;
					complimentText.color = playToastMessage.compliementColor;
				}
				transitionGroup.Show();
				yield return new WaitForSeconds(playToastMessage.duration);
				// The hide is instant. The 0.5 s wait after it keeps consecutive toasts apart.
				transitionGroup.Hide(tween: false);
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
