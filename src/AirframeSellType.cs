/// <summary>
/// How an airframe is sold in the shop.
/// </summary>
public enum AirframeSellType
{
    Golds,
    Diamonds,
    NotForSale
}
