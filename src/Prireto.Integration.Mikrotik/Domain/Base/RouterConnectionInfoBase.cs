/*
 * Shared base for router results: the target's name, host and port, the ping outcome, success with
 * error text, and the start and end times.
 */
namespace Prireto.Integration.Mikrotik.Domain.Base;

public class RouterConnectionInfoBase
{
    public string Name { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public int Port { get; set; }
    public string Ping { get; set; } = string.Empty;
    public long PingRoundtripTime { get; set; }
    public bool Online { get; set; }
    public string IPStatus { get; set; } = string.Empty;
    public string ErrorMessage { get; set; } = string.Empty;
    public bool Success { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    /// <summary>
    /// Unlike the other texts, Identity is nullable, so readers must handle null.
    /// </summary>
    public string? Identity { get; set; }
}
