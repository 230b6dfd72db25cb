/*
 * Orders RankingInfo by iScore_ from highest to lowest, then by nickname in ascending
 * String.Compare order. For example, 120 comes before 45, and equal scores are sorted
 * alphabetically.
 */
using System;
using System.Collections.Generic;

public class RankingInfoSortByPoint : IComparer<RankingInfo>
{
    public int Compare(RankingInfo a, RankingInfo b)
    {
        if (a.data.iScore_ > b.data.iScore_)
            return -1;
        if (a.data.iScore_ < b.data.iScore_)
            return 1;

        if (String.Compare(a.nickname, b.nickname) < 0)
            return -1;
        if (String.Compare(a.nickname, b.nickname) > 0)
            return 1;

        return 0;
    }
}
