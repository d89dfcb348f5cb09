/*
 * Keeps one OverlayUI alive across scene loads: the first instance persists, and any later one
 * destroys its whole GameObject at once in Awake.
 */
using UnityEngine;

public sealed class OverlayUI : MonoBehaviour
{
	private static OverlayUI currentInstance;

	private void Awake()
	{
		if (currentInstance && currentInstance != this)
		{
			Debug.Log("New OverlayUI will be destroyed");
			DestroyImmediate(gameObject);
			return;
		}
		currentInstance = this;
		DontDestroyOnLoad(gameObject);
	}
}
