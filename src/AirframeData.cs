/*
 * Holds one airframe's serialized catalog fields and decides how it is sold, with notForSale
 * taking precedence over any diamond price.
 */
using System;
using UnityEngine;

/// <summary>
/// 机身数据
/// </summary>
[Serializable]
public sealed class AirframeData
{
    public string frameName;
    public string displayName;
    public int price;
    public int diamonds;
    public string requirement;
    public bool notForSale;

    /// <summary>
    /// 获取当前数据机身的卖出类型
    /// </summary>
    public AirframeSellType GetSellType()
    {
        if (notForSale)
        {
            return AirframeSellType.NotForSale;
        }

        // Only a positive diamond count selects diamonds; zero or negative falls through to gold.
        if (diamonds > 0)
        {
            return AirframeSellType.Diamonds;
        }

        return AirframeSellType.Golds;
    }
}
