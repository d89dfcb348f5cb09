using UnityEngine;

/// <summary>
/// Keeps a single overlay alive across scene loads; a duplicate from a later scene destroys itself.
/// </summary>
public sealed class OverlayUI : MonoBehaviour
{
	private static OverlayUI currentInstance;

	private void Awake()
	{
		if ((bool)currentInstance && currentInstance != this)
		{
			Debug.Log("New OverlayUI will be destroyed");
			// Immediate destroy, so the duplicate's other components do no further work this
			// frame.
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		currentInstance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
