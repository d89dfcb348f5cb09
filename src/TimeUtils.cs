using System;

/// <summary>
/// Time helpers.
/// </summary>
public static class TimeUtils
{
    /// <summary>
    /// Now, in whole seconds since 1970-01-01 UTC.
    /// </summary>
    public static long UnixTimeSecondsUtc()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
