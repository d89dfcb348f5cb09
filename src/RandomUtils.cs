using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted random choice.
/// </summary>
public static class RandomUtils
{
    /// <summary>
    /// One of the items, each with a chance in proportion to its ratio; items with a ratio of zero
    /// or less are never picked. Null when no item has a positive ratio.
    /// </summary>
    public static RandomItem Pick(List<RandomItem> items)
    {
        float total = 0f;
        foreach (RandomItem it in items)
        {
            if (it.ratio > 0f)
            {
                total += it.ratio;
            }
        }

        if (total <= 0f)
        {
            return null;
        }

        // The float range includes its end, so a roll of exactly total falls to the last item.
        float roll = Random.Range(0f, total);
        RandomItem last = null;
        foreach (RandomItem it in items)
        {
            if (it.ratio <= 0f)
            {
                continue;
            }

            last = it;
            if (roll < it.ratio)
            {
                return it;
            }

            roll -= it.ratio;
        }

        return last;
    }
}
