/*
 * Outcome of one ping: target host, status and error text, reachability, success flag and
 * round-trip time. RouterStatisticsRecord.UpdateFrom copies it onto a record, and ToString leaves
 * out RoundtripTime.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class PingResult
{
    public string Host { get; set; } = string.Empty;
    public string IPStatus { get; set; } = string.Empty;
    public string ErrorMessage { get; set; } = string.Empty;
    public bool Online { get; set; }
    public long RoundtripTime { get; set; }
    public bool Success { get; set; }

    public override string ToString()
    {
        return $"{nameof(this.Host)}: {this.Host}, {nameof(this.Online)}: {this.Online}, {nameof(this.IPStatus)}: {this.IPStatus}, {nameof(this.Success)}: {this.Success}, {nameof(this.ErrorMessage)}: {this.ErrorMessage}";
    }
}
