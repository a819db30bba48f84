/*
 * Reads configuration values without nulls: a missing key gives "", and a missing or non-integer
 * value gives 0, e.g. "8728a" gives 0.
 */
using Microsoft.Extensions.Configuration;

namespace Prireto.Common.Core.Extensions;

public static class ConfigurationExtensions
{
    public static string GetString(this IConfiguration configuration, string key)
    {
        return configuration[key] ?? string.Empty;
    }

    public static int GetInteger(this IConfiguration configuration, string key)
    {
        string value = configuration.GetString(key);
        return value.IsIntegerString() ? value.ToInteger() : 0;
    }
}
