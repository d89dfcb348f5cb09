/// <summary>
/// The seven rank classes, lowest first.
/// </summary>
public enum RankClass
{
    Copper,
    Bronze,
    Silver,
    Gold,
    Platinum,
    Diamond,
    Master
}
