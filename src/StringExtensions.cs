/// <summary>
/// String helpers that also take null.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// True for null or "".
    /// </summary>
    public static bool IsEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// The first maxLength characters at most; null stays null.
    /// </summary>
    public static string KeepShort(this string s, int maxLength)
    {
        if (s == null || s.Length <= maxLength)
        {
            return s;
        }

        return s.Substring(0, System.Math.Max(maxLength, 0));
    }
}
