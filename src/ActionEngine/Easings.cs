namespace ActionEngine
{
    /// <summary>
    /// Curves a tween can follow from its start value to its end value.
    /// </summary>
    public enum Easings
    {
        Linear,
        QuadIn,
        QuadOut,
        QuartIn,
        BackOut
    }
}
