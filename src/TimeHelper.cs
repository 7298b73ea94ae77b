/*
 * Measures the current UTC time since the 1970 epoch in ticks, then divides by 10,000 for
 * milliseconds or 10,000,000 for seconds.
 */
using System;

public static class TimeHelper
{
    private static readonly long epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

    public static long ClientNow()
    {
        return (DateTime.UtcNow.Ticks - epoch) / 10000;
    }

    public static int NowSeconds()
    {
        return (int) ((DateTime.UtcNow.Ticks - epoch) / 10000000);
    }

    public static long Now()
    {
        return ClientNow();
    }
}
