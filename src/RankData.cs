/*
 * One row of the rank table: a rank class, a level within it and the minimum rank points needed to
 * reach it.
 */
using System;

[Serializable]
public sealed class RankData
{
    public int minRankPoint;
    public RankClass rankClass;
    public int rankLevel;

    public override bool Equals(object obj)
    {
        if (obj is RankData == false)
        {
            return false;
        }

        RankData other = (RankData)obj;
        // Equality ignores minRankPoint, so ranks match by class and level alone.
        return other.rankClass == this.rankClass && other.rankLevel == this.rankLevel;
    }

    public override string ToString()
    {
        return rankClass.ToString().ToUpper() + " " + rankLevel;
    }
}
