/*
 * Inspector test hook with one "Test" button that plays the sibling DiamondsEffect from testPivot
 * with testDiamonds.
 */
using UnityEngine;

public sealed class DiamondsEffectTester : TestableBehavior
{
	public int testDiamonds = 1000;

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
		GetComponent<DiamondsEffect>().Play(testPivot.position, testDiamonds);
	}
}
