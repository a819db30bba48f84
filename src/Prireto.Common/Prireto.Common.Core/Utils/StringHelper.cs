/*
 * Wraps string.IsNullOrWhiteSpace: true for null, empty or whitespace-only text.
 */
namespace Prireto.Common.Core.Utils;

public static class StringHelper
{
    public static bool IsNullOrWhiteSpace(string? value)
    {
        return string.IsNullOrWhiteSpace(value);
    }
}
