/// <summary>
/// String helpers.
/// </summary>
public static class StringUtils
{
    /// <summary>
    /// The English ordinal suffix of n: "st", "nd", "rd" or "th" (11, 12 and 13 take "th").
    /// </summary>
    public static string ToOrdinal(int n)
    {
        int lastTwo = System.Math.Abs(n % 100);
        if (lastTwo >= 11 && lastTwo <= 13)
        {
            return "th";
        }

        switch (lastTwo % 10)
        {
            case 1:
                return "st";
            case 2:
                return "nd";
            case 3:
                return "rd";
            default:
                return "th";
        }
    }
}
