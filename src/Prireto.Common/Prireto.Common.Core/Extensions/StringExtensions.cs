/*
 * String helpers for masking values, parsing integers, integer lists and booleans, and checking IP
 * addresses. Integers are parsed with the invariant culture and no thousands separators, so
 * "1,000" is not an integer.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace Prireto.Common.Core.Extensions;

public static class StringExtensions
{
    public static string Scramble(this string? value)
    {
        // Only the length is kept: "abc" gives "***", and null gives "".
        return new string('*', value?.Length ?? 0);
    }

    public static IList<int> ToListOfInt(this string value, string separator)
    {
        List<int> result = new List<int>();
        // With ";" as the separator, "1; x; ;2" gives 1 and 2, because blank entries are dropped
        // and non-integers are skipped.
        foreach (string item in value.Split(separator, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            if (item.IsIntegerString())
            {
                result.Add(item.ToInteger());
            }
        }

        return result;
    }

    public static bool IsValidIpAddress(this string? value)
    {
        if (!IPAddress.TryParse(value, out IPAddress? address))
        {
            return false;
        }

        // IPAddress.TryParse also accepts short IPv4 forms such as "10.1" or a lone number, so a
        // dotted IPv4 address must have four parts to pass.
        return address.AddressFamily == AddressFamily.InterNetworkV6 || value!.Split('.').Length == 4;
    }

    public static bool IsIntegerString(this string? value)
    {
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
    }

    public static int ToInteger(this string value)
    {
        return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    // "true" and "yes" (any case) are true
    public static bool ToBoolean(this string? value)
    {
        return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase);
    }
}
