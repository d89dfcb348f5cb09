/// <summary>
/// Test hook with one Open button; any button index shows the RateCanvas on the same object.
/// </summary>
public sealed class RateCanvasTester : TestableBehavior
{
    public override string[] GetButtons()
    {
        return new string[] { "Open" };
    }

    public override void HandleButton(int buttonIndex)
    {
        GetComponent<RateCanvas>().SetVisible(true);
    }
}
