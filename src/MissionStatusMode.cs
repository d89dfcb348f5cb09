/// <summary>
/// What the mission banner shows: the mission at the start, its success, or its failure.
/// </summary>
public enum MissionStatusMode
{
    Ready,
    Success,
    Failure
}
