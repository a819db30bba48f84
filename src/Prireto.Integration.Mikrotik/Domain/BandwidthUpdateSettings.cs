namespace Prireto.Integration.Mikrotik.Domain;

public class BandwidthUpdateSettings
{
    // RouterOS rate limit, e.g. "3M/6M"
    public string RateLimit { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.RateLimit)}: {this.RateLimit}";
    }
}
