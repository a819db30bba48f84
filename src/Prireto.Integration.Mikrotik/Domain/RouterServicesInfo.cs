/*
 * Result of checking the services on one router. It holds the service list, the routerboard data
 * and flags set by the caller. From these it derives API and SSH availability, an error verdict
 * and a flat record. Every service lookup compares the whole name ignoring case, so "api" never
 * matches "api-ssl".
 */
using System.Collections.Concurrent;
using System.Linq;
using Prireto.Integration.Mikrotik.Domain.Base;


namespace Prireto.Integration.Mikrotik.Domain;

public class RouterServicesInfo : RouterConnectionInfoBase
{
    public IList<MKService> Services { get; } = new List<MKService>();
    /// <summary>
    /// These three pass through to Routerboard, which starts as an empty object, so they read as
    /// empty text until a filled one is assigned.
    /// </summary>
    public string CurrentFirmware
    {
        get
        {
            return this.Routerboard.CurrentFirmware;
        }
    }
    public string UpgradeFirmware
    {
        get
        {
            return this.Routerboard.UpgradeFirmware;
        }
    }
    public string SerialNumber
    {
        get
        {
            return this.Routerboard.SerialNumber;
        }
    }
    public MKSystemRouterboard Routerboard { get; set; } = new MKSystemRouterboard();
    /// <summary>
    /// Needs an api entry that is neither disabled nor invalid. Any such entry counts, not only the
    /// first.
    /// </summary>
    public bool ApiEnabled => this.Services.Any(item => string.Compare(item.Name, "api", StringComparison.InvariantCultureIgnoreCase) == 0 && !item.Disabled && !item.Invalid);
    public bool SshEnabled => this.Services.Any(item => string.Compare(item.Name, "ssh", StringComparison.InvariantCultureIgnoreCase) == 0 && !item.Disabled && !item.Invalid);
    /// <summary>
    /// Set by the caller. HasErrors treats it as an error on its own, whatever Services holds.
    /// </summary>
    public bool ApiNotEnabledError { get; set; }
    public bool HasSocketException { get; set; }
    public bool BackupPortUsed { get; set; }

    /// <summary>
    /// An error is either the ApiNotEnabledError flag or an api or ssh entry marked invalid. A
    /// disabled but valid service is not an error, and neither is a missing one. So an empty
    /// Services list with the flag unset returns false, even though ApiEnabled is then false too.
    /// </summary>
    public bool HasErrors()
    {
        if (this.ApiNotEnabledError == true)
        {
            return true;
        }
        // Only the first api entry is checked here, whereas ApiEnabled looks at all of them.
        MKService? api = this.Services.FirstOrDefault(item => string.Compare(item.Name, "api", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (api != null && api.Invalid == true)
        {
            return true;
        }
        MKService? ssh = this.Services.FirstOrDefault(item => string.Compare(item.Name, "ssh", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (ssh != null && ssh.Invalid == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies the scalar fields first. Then, for each of six services (api, api-ssl, ftp, ssh,
    /// telnet, winbox), it fills name, port, invalid and disabled from the first entry with that
    /// name. A service absent from the list leaves its four fields at the record's own initial
    /// values.
    /// </summary>
    public MKRouterServicesInfoFlatRecord ToFlatRecord()
    {
        MKRouterServicesInfoFlatRecord res = new MKRouterServicesInfoFlatRecord()
        {
            Name = this.Name,
            Host = this.Host,
            Port = this.Port,
            Ping = this.Ping,
            PingRoundtripTime = this.PingRoundtripTime,
            Online = this.Online,
            IPStatus = this.IPStatus,
            CurrentFirmware = this.CurrentFirmware,
            UpgradeFirmware = this.UpgradeFirmware,
            SerialNumber = this.SerialNumber,
            BackupPortUsed = this.BackupPortUsed,
            Success = this.Success,
            ErrorMessage = this.ErrorMessage,
            StartTime = this.StartTime,
            EndTime = this.EndTime,
            ApiEnabled = this.ApiEnabled,
            SshEnabled = this.SshEnabled,
            ApiNotEnabledError = this.ApiNotEnabledError,
            HasSocketException = this.HasSocketException,
        };

        MKService? api = this.Services.FirstOrDefault(item => string.Compare(item.Name, "api", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (api != null)
        {
            res.ApiServiceName = api.Name;
            res.ApiServicePort = api.Port;
            res.ApiServiceInvalid = api.Invalid;
            res.ApiServiceDisabled = api.Disabled;
        }
        // Because names must match in full, a router listing only api-ssl fills these fields while
        // the api fields stay unset and ApiEnabled is false.
        MKService? apiSSL = this.Services.FirstOrDefault(item => string.Compare(item.Name, "api-ssl", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (apiSSL != null)
        {
            res.ApiSslServiceName = apiSSL.Name;
            res.ApiSslServicePort = apiSSL.Port;
            res.ApiSslServiceInvalid = apiSSL.Invalid;
            res.ApiSslServiceDisabled = apiSSL.Disabled;
        }

        MKService? ftp = this.Services.FirstOrDefault(item => string.Compare(item.Name, "ftp", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (ftp != null)
        {
            res.FtpServiceName = ftp.Name;
            res.FtpServicePort = ftp.Port;
            res.FtpServiceInvalid = ftp.Invalid;
            res.FtpServiceDisabled = ftp.Disabled;
        }

        MKService? ssh = this.Services.FirstOrDefault(item => string.Compare(item.Name, "ssh", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (ssh != null)
        {
            res.SshServiceName = ssh.Name;
            res.SshServicePort = ssh.Port;
            res.SshServiceInvalid = ssh.Invalid;
            res.SshServiceDisabled = ssh.Disabled;
        }

        MKService? telnet = this.Services.FirstOrDefault(item => string.Compare(item.Name, "telnet", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (telnet != null)
        {
            res.TelNetServiceName = telnet.Name;
            res.TelNetServicePort = telnet.Port;
            res.TelNetServiceInvalid = telnet.Invalid;
            res.TelNetServiceDisabled = telnet.Disabled;
        }

        MKService? winbox = this.Services.FirstOrDefault(item => string.Compare(item.Name, "winbox", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (winbox != null)
        {
            res.WinboxServiceName = winbox.Name;
            res.WinboxServicePort = winbox.Port;
            res.WinboxServiceInvalid = winbox.Invalid;
            res.WinboxServiceDisabled = winbox.Disabled;
        }
        return res;
    }
}
