/// <summary>
/// The colour a kill message is shown in.
/// </summary>
public enum KillMessageColor
{
    White,
    Yellow,
    Red
}
