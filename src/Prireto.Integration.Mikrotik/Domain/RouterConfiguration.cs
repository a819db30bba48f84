/*
 * Stored settings for one router: address and port, enabled access methods, versions, connection
 * state and create and write timestamps. Credentials, HasUpdates and BackupPorts are marked
 * JsonIgnore, so System.Text.Json leaves them out when writing and does not fill them when
 * reading.
 */
namespace Prireto.Integration.Mikrotik.Domain;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Prireto.Common.Core.Extensions;

public class RouterConfiguration
{
    public long Id { get; set; } = 0;
    public string Name { get; set; } = string.Empty;
    public string IpAddress { get; set; } = string.Empty;
    public int Port { get; set; }
    public bool ApiEnabled { get; set; }
    public bool SftpEnabled { get; set; }
    public string OperatingSystem { get; set; } = string.Empty;
    public string RouterOsVersion { get; set; } = string.Empty;
    public string UICC { get; set; } = string.Empty;
    public bool Connected { get; set; }
    public DateTime? LastReadTime { get; set; }
    public DateTime? LastActiveConnectionTime { get; set; }
    /// <summary>
    /// Because the credentials are ignored by JSON in both directions, they must be set in code
    /// rather than through a request body.
    /// </summary>
    [JsonIgnore]
    public string UserName { get; set; } = string.Empty;
    [JsonIgnore]
    public string Password { get; set; } = string.Empty;
    [JsonIgnore]
    public bool HasUpdates { get; set; }
    /// <summary>
    /// The collection expression starts an empty list, so callers can iterate without a null check.
    /// </summary>
    [JsonIgnore]
    public IList<int> BackupPorts { get; set; } = [];
    public DateTime CreateDate { get; set; }
    public DateTime? WriteDate { get; set; }

    /// <summary>
    /// The password passes through Scramble so the output can be logged. The user name is printed
    /// as is.
    /// </summary>
    public override string ToString()
    {
        return $"{nameof(this.Id)}: {this.Id}, {nameof(this.Name)}: {this.Name}, {nameof(this.IpAddress)}: {this.IpAddress}, {nameof(this.Port)}: {this.Port}, {nameof(this.ApiEnabled)}: {this.ApiEnabled}, {nameof(this.SftpEnabled)}: {this.SftpEnabled}, {nameof(this.RouterOsVersion)}: {this.RouterOsVersion}, {nameof(this.UICC)}: {this.UICC}, {nameof(this.Connected)}: {this.Connected}, {nameof(this.LastReadTime)}: {this.LastReadTime}, {nameof(this.LastActiveConnectionTime)}: {this.LastActiveConnectionTime}, {nameof(this.UserName)}: {this.UserName}, {nameof(this.Password)}: {this.Password.Scramble()}, {nameof(this.HasUpdates)}: {this.HasUpdates}, {nameof(this.BackupPorts)}: {this.BackupPorts}";
    }
}
