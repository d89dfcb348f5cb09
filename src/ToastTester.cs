/*
 * Test hook whose button queues testMessage on the sibling Toast with the default duration.
 */
using UnityEngine;

[RequireComponent(typeof(Toast))]
public sealed class ToastTester : TestableBehavior
{
    public string testMessage = "Hello!";

    public override string[] GetButtons()
    {
        return new []
        {
            "Test"
        };
    }

    public override void HandleButton(int buttonIndex)
    {
        GetComponent<Toast>().Enqueue(testMessage);
    }
}
