/*
 * Inspector test hook with one "Test" button that plays the sibling GoldEffect from testPivot with
 * testGold.
 */
using UnityEngine;

public sealed class GoldEffectTester : TestableBehavior
{
	public int testGold = 1000;

	public Transform testPivot;

	public override string[] GetButtons()
	{
		return new string[]
		{
			"Test"
		};
	}

	public override void HandleButton(int buttonIndex)
	{
		GetComponent<GoldEffect>().Play(testPivot.position, testGold);
	}
}
