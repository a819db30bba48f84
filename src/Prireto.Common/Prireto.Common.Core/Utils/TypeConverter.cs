/*
 * Parses text as a date and time with the invariant culture; null or unparseable text gives null
 * instead of an exception.
 */
using System.Globalization;

namespace Prireto.Common.Core.Utils;

public static class TypeConverter
{
    public static DateTime? StringToNullableDateTime(string? value)
    {
        if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
        {
            return result;
        }

        return null;
    }
}
