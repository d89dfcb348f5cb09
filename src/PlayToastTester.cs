/// <summary>
/// Test hook whose single "Test" button queues a sample kill toast with a compliment on the sibling
/// PlayToast, using the default colour, which is all zero and so transparent.
/// </summary>
public sealed class PlayToastTester : TestableBehavior
{
	public override string[] GetButtons()
	{
		return new string[]
		{
			"Test"
		};
	}

	public override void HandleButton(int buttonIndex)
	{
		GetComponent<PlayToast>().EnqueueKill("Someone else", "What!");
	}
}
