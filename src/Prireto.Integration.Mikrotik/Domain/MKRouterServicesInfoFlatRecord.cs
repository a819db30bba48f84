
/*
 * Flat record of one router's status: identity, ping result, online and error flags, firmware
 * details, start and end times, then fixed columns for six services. Each service appears as Port,
 * Invalid, Disabled and Name columns with a service prefix. These are the fields MKService holds,
 * minus TlsVersion and Certificate, so one row describes a router without nested objects.
 */
using Newtonsoft.Json.Linq;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKRouterServicesInfoFlatRecord
{
    public string Name { get; set; } = string.Empty;

    public string Host { get; set; } = string.Empty;

    public int Port { get; set; }

    /// <summary>
    /// Ping is a string, while PingRoundtripTime holds a numeric time; nothing in this class keeps
    /// the two consistent.
    /// </summary>
    public string Ping { get; set; } = string.Empty;

    public long PingRoundtripTime { get; set; }

    public string IPStatus { get; set; } = string.Empty;

    public bool Online { get; set; }

    public bool BackupPortUsed { get; set; }

    public bool Success { get; set; }

    public string CurrentFirmware { get; set; } = string.Empty;

    public string UpgradeFirmware { get; set; } = string.Empty;

    public string SerialNumber { get; set; } = string.Empty;

    public string ErrorMessage { get; set; } = string.Empty;

    public DateTime StartTime { get; set; }

    public DateTime EndTime { get; set; }

    public bool ApiEnabled { get; set; }

    public bool SshEnabled { get; set; }

    public bool ApiNotEnabledError { get; set; }

    public bool HasSocketException { get; set; }

    /// <summary>
    /// This group of four columns repeats for ApiSsl, Ftp, Ssh, TelNet and Winbox. Ports stay zero
    /// and names stay empty when no service data is set.
    /// </summary>
    public int ApiServicePort { get; set; }

    public bool ApiServiceInvalid { get; set; }

    public bool ApiServiceDisabled { get; set; }

    public string ApiServiceName { get; set; } = string.Empty;

    public int ApiSslServicePort { get; set; }

    public bool ApiSslServiceInvalid { get; set; }

    public bool ApiSslServiceDisabled { get; set; }

    public string ApiSslServiceName { get; set; } = string.Empty;

    public int FtpServicePort { get; set; }

    public bool FtpServiceInvalid { get; set; }

    public bool FtpServiceDisabled { get; set; }

    public string FtpServiceName { get; set; } = string.Empty;

    public int SshServicePort { get; set; }

    public bool SshServiceInvalid { get; set; }

    public bool SshServiceDisabled { get; set; }

    public string SshServiceName { get; set; } = string.Empty;

    public int TelNetServicePort { get; set; }

    public bool TelNetServiceInvalid { get; set; }

    public bool TelNetServiceDisabled { get; set; }

    public string TelNetServiceName { get; set; } = string.Empty;

    public int WinboxServicePort { get; set; }

    public bool WinboxServiceInvalid { get; set; }

    public bool WinboxServiceDisabled { get; set; }

    public string WinboxServiceName { get; set; } = string.Empty;
}
