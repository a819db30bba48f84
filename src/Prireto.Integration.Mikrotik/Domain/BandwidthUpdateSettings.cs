namespace Prireto.Integration.Mikrotik.Domain;

/// <summary>
/// UpdateBandwidthSettings writes RateLimit unchanged to every hotspot user profile on the router.
/// </summary>
public class BandwidthUpdateSettings
{
    // RouterOS rate limit, e.g. "3M/6M"
    public string RateLimit { get; set; } = string.Empty;
}
