namespace Prireto.Integration.Mikrotik.Domain;

/// <summary>
/// Saved sorted by Name in FilteredRouterConfigurations.json inside the configuration directory.
/// </summary>
public class FilteredRouterConfiguration
{
    public string Name { get; set; } = string.Empty;
    public string IpAddress { get; set; } = string.Empty;
    // "contains": Name and IpAddress match a part of an active connection's name or address
    public string Memo { get; set; } = string.Empty;
}
