// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace tik4net.Objects;

/// <summary>Property &lt;-&gt; field by kebab-case (CurrentFirmware &lt;-&gt; current-firmware, Id &lt;-&gt; .id), text &lt;-&gt; value by the property's type.</summary>
internal static class TikEntityMapper
{
    private static readonly Regex DurationPattern = new Regex(@"^(?:(\d+)w)?(?:(\d+)d)?(?:(\d+)h)?(?:(\d+)m)?(?:(\d+)s)?$");

    public static string EntityPath(Type entityType)
    {
        TikEntityAttribute attribute = entityType.GetCustomAttribute<TikEntityAttribute>()
            ?? throw new InvalidOperationException($"{entityType.Name} has no TikEntity attribute.");
        return attribute.EntityPath;
    }

    public static IEnumerable<PropertyInfo> Properties(Type entityType)
    {
        return entityType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(property => property.CanRead && property.CanWrite);
    }

    /// <summary>
    /// The stub derives each RouterOS field name from the property name (CurrentFirmware to
    /// current-firmware, Id to .id), whereas tik4net takes field names from the TikProperty
    /// attribute on each entity property.
    /// </summary>
    public static string FieldName(PropertyInfo property)
    {
        return property.Name == "Id" ? ".id" : KebabCase(property.Name);
    }

    public static string KebabCase(string name)
    {
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < name.Length; i++)
        {
            if (i > 0 && char.IsUpper(name[i]) && (char.IsLower(name[i - 1]) || char.IsDigit(name[i - 1])))
            {
                result.Append('-');
            }
            result.Append(char.ToLowerInvariant(name[i]));
        }
        return result.ToString();
    }

    public static object? FromText(Type type, string text)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(bool))
        {
            return text is "true" or "yes";
        }
        if (type == typeof(int))
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }
        if (type == typeof(long))
        {
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : 0L;
        }
        if (type == typeof(TimeSpan))
        {
            return ParseDuration(text);
        }
        if (type.IsEnum)
        {
            string name = Enum.GetNames(type).FirstOrDefault(item => KebabCase(item) == text) ?? string.Empty;
            return name.Length > 0 ? Enum.Parse(type, name) : Activator.CreateInstance(type);
        }
        throw new NotSupportedException($"Type {type.Name} is not supported.");
    }

    public static string ToText(object? value)
    {
        return value switch
        {
            null => string.Empty,
            bool flag => flag ? "true" : "false",
            TimeSpan duration => FormatDuration(duration),
            Enum item => KebabCase(item.ToString()),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? string.Empty
        };
    }

    /// <summary>RouterOS durations such as 1w2d3h4m5s.</summary>
    public static TimeSpan ParseDuration(string text)
    {
        Match match = DurationPattern.Match(text);
        if (text.Length == 0 || !match.Success)
        {
            return TimeSpan.Zero;
        }
        long Part(int group) => match.Groups[group].Success ? long.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
        return TimeSpan.FromDays(Part(1) * 7 + Part(2)) + new TimeSpan((int)Part(3), (int)Part(4), (int)Part(5));
    }

    public static string FormatDuration(TimeSpan duration)
    {
        StringBuilder result = new StringBuilder();
        int weeks = duration.Days / 7;
        int days = duration.Days % 7;
        if (weeks > 0) result.Append(weeks).Append('w');
        if (days > 0) result.Append(days).Append('d');
        if (duration.Hours > 0) result.Append(duration.Hours).Append('h');
        if (duration.Minutes > 0) result.Append(duration.Minutes).Append('m');
        if (duration.Seconds > 0 || result.Length == 0) result.Append(duration.Seconds).Append('s');
        return result.ToString();
    }
}
