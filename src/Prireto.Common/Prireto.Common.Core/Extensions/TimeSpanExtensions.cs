/*
 * Formats a duration as whole days, then zero-padded hours, minutes and seconds.
 */
namespace Prireto.Common.Core.Extensions;

public static class TimeSpanExtensions
{
    // e.g. "2d 03:04:05"
    public static string ToReadableString(this TimeSpan timeSpan)
    {
        return $"{(int)timeSpan.TotalDays}d {timeSpan.Hours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
    }
}
