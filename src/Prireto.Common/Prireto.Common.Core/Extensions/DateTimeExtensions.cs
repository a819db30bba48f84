/*
 * Marks a time as UTC without shifting its clock value.
 */
namespace Prireto.Common.Core.Extensions;

public static class DateTimeExtensions
{
    public static DateTime SetKindUtc(this DateTime dateTime)
    {
        return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
    }
}
