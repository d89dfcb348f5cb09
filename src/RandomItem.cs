/// <summary>
/// One choice for RandomUtils.Pick: the item and its weight.
/// </summary>
public class RandomItem
{
    public object item;
    public float ratio;
}
