/*
 * Loops a wobble on this transform's Z rotation forever: wait 1 s, tilt +5°, swing -10°/+10° three
 * times, tilt back -5°, then wait 2 s.
 */
using ActionEngine;
using UnityEngine;

public sealed class ButtonShaker : MonoBehaviour
{
	public bool shake = true;

	private ActionInstance actionInstance = new ActionInstance();

	private void OnEnable()
	{
		// Resetting the angle and killing any earlier action first means a re-enable never stacks
		// a second loop or starts from a leftover tilt.
		transform.localEulerAngles = Vector3.zero;
		actionInstance.Kill();
		if (shake)
		{
			PlayShake();
		}
	}

	private void OnDisable()
	{
		actionInstance.Kill();
	}

	private void PlayShake()
	{
		// Every rotation is relative and they net to zero (+5, three times -10 then +10, -5), so
		// each loop ends at the starting angle.
		AE.Play(AE.Repeat(AE.Sequence(AE.Delay(1f), transform.AELocalRotate(new Vector3(0f, 0f, 5f), 0.05f).SetRelative(isRelative: true), AE.Repeat(transform.AELocalRotate(new Vector3(0f, 0f, -10f), 0.1f).SetRelative(isRelative: true), transform.AELocalRotate(new Vector3(0f, 0f, 10f), 0.1f).SetRelative(isRelative: true)).SetLoops(3), transform.AELocalRotate(new Vector3(0f, 0f, -5f), 0.05f).SetRelative(isRelative: true), AE.Delay(2f)))
			.SetLoops(-1), actionInstance);
	}
}
