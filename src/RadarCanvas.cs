/// <summary>
/// Canvas that adds no behaviour beyond the CanvasBase show and hide handling.
/// </summary>
public sealed class RadarCanvas : CanvasBase
{
}
