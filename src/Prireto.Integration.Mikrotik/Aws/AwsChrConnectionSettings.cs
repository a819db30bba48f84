/*
 * Holds the login details for an AWS CHR router connection, checks that they are complete and
 * converts them into the general MikrotikConnectionConfig.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Aws;

public class AwsChrConnectionSettings
{
    public string Name { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public int Port { get; set; } = 8764;
    public string UserName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;

    /// <summary>
    /// The password is replaced by a fixed mask, so the string can go into logs.
    /// </summary>
    public override string ToString()
    {
        return $"{nameof(this.Name)}: {this.Name}, {nameof(this.Host)}: {this.Host}, {nameof(this.Port)}: {this.Port}, {nameof(this.UserName)}: {this.UserName}, {nameof(this.Password)}: XXX";
    }
    /// <summary>
    /// Each text field must be non-blank. The port check only rejects zero, so a negative port
    /// still passes.
    /// </summary>
    public bool IsValid()
    {
        return !string.IsNullOrWhiteSpace(this.Name) &&
               !string.IsNullOrWhiteSpace(this.Host) &&
               !string.IsNullOrWhiteSpace(this.UserName) &&
               !string.IsNullOrWhiteSpace(this.Password) &&
               this.Port != 0;
    }
    /// <summary>
    /// Copies all five fields one to one into a new config. It does not call IsValid, so blank
    /// values pass straight through.
    /// </summary>
    public MikrotikConnectionConfig ToMikrotikConnectionConfig()
    {
        return new MikrotikConnectionConfig
        {
            Name = this.Name,
            Host = this.Host,
            Port = this.Port,
            UserName = this.UserName,
            Password = this.Password
        };
    }
}
