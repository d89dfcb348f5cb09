/*
 * Test hook whose single button plays the sibling RankPointEffect from testPivot's position with
 * testAmount rank points.
 */
using UnityEngine;

public sealed class RankPointEffectTester : TestableBehavior
{
    public Transform testPivot;
    public int testAmount = 1000;

    public override string[] GetButtons()
    {
        return new[]
        {
            "Test", 
        };
    }

    public override void HandleButton(int buttonIndex)
    {
        GetComponent<RankPointEffect>().Play(testPivot.position, testAmount);
    }
}
