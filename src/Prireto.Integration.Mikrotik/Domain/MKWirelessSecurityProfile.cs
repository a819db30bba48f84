/*
 * Mirrors a tik4net WirelessSecurityProfile as a plain class, with the mode held as text. The
 * constructor reads every field from the tik4net object. ToTik4NetObject writes back all fields
 * except Id and Mode, so those two do not survive a round trip. ToString passes the three key
 * values through Scramble so the profile can be logged.
 */
using Prireto.Common.Core.Extensions;
using tik4net.Objects.Interface.Wireless;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKWirelessSecurityProfile
{
    public string AuthenticationTypes { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public string GroupCiphers { get; set; } = string.Empty;
    public string GroupKeyUpdate { get; set; } = string.Empty;
    /// <summary>
    /// Filled only from a tik4net object and not written back by ToTik4NetObject.
    /// </summary>
    public string Id { get; set; } = string.Empty;
    public bool ManagementProtection { get; set; } = false;
    public string ManagementProtectionKey { get; set; } = string.Empty;
    /// <summary>
    /// Holds the tik4net mode as text produced by ToString, while the tik4net side keeps it typed.
    /// </summary>
    public string Mode { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string SupplicantIdentiy { get; set; } = string.Empty;
    public string UnicastCiphers { get; set; } = string.Empty;
    public string Wpa2PreSharedKey { get; set; } = string.Empty;
    public string WpaPreSharedKey { get; set; } = string.Empty;

    public MKWirelessSecurityProfile()
    {
    }
    /// <summary>
    /// A null argument throws NullReferenceException on the first read.
    /// </summary>
    public MKWirelessSecurityProfile(WirelessSecurityProfile tik4NetObject)
    {
        this.AuthenticationTypes = tik4NetObject.AuthenticationTypes;
        this.Comment = tik4NetObject.Comment;
        this.GroupCiphers = tik4NetObject.GroupCiphers;
        this.GroupKeyUpdate = tik4NetObject.GroupKeyUpdate;
        this.Id = tik4NetObject.Id;
        this.ManagementProtection = tik4NetObject.ManagementProtection;
        this.ManagementProtectionKey = tik4NetObject.ManagementProtectionKey;
        // The mode becomes its string form, which is why ToTik4NetObject cannot assign it back
        // directly.
        this.Mode = tik4NetObject.Mode.ToString();
        this.Name = tik4NetObject.Name;
        this.SupplicantIdentiy = tik4NetObject.SupplicantIdentiy;
        this.UnicastCiphers = tik4NetObject.UnicastCiphers;
        this.Wpa2PreSharedKey = tik4NetObject.Wpa2PreSharedKey;
        this.WpaPreSharedKey = tik4NetObject.WpaPreSharedKey;
    }
    /// <summary>
    /// Builds a new object on each call. Id and Mode are not set on it, so any caller that needs
    /// them must set them on the result.
    /// </summary>
    public WirelessSecurityProfile ToTik4NetObject()
    {
        WirelessSecurityProfile tik4NetObject = new WirelessSecurityProfile()
        {
            AuthenticationTypes = this.AuthenticationTypes,
            Comment = this.Comment,
            GroupCiphers = this.GroupCiphers,
            GroupKeyUpdate = this.GroupKeyUpdate,
            ManagementProtection = this.ManagementProtection,
            ManagementProtectionKey = this.ManagementProtectionKey,
            Name = this.Name,
            SupplicantIdentiy = this.SupplicantIdentiy,
            UnicastCiphers = this.UnicastCiphers,
            Wpa2PreSharedKey = this.Wpa2PreSharedKey,
            WpaPreSharedKey = this.WpaPreSharedKey,
        };
        return tik4NetObject;
    }
    public override string ToString()
    {
        return $"{nameof(this.Id)}: {this.Id}, {nameof(this.Name)}: {this.Name}, {nameof(this.AuthenticationTypes)}: {this.AuthenticationTypes}, {nameof(this.Mode)}: {this.Mode}, {nameof(this.Comment)}: {this.Comment}, {nameof(this.GroupCiphers)}: {this.GroupCiphers}, {nameof(this.GroupKeyUpdate)}: {this.GroupKeyUpdate}, {nameof(this.ManagementProtection)}: {this.ManagementProtection}, {nameof(this.ManagementProtectionKey)}: {this.ManagementProtectionKey.Scramble()}, {nameof(this.SupplicantIdentiy)}: {this.SupplicantIdentiy}, {nameof(this.UnicastCiphers)}: {this.UnicastCiphers}, {nameof(this.Wpa2PreSharedKey)}: {this.Wpa2PreSharedKey.Scramble()}, {nameof(this.WpaPreSharedKey)}: {this.WpaPreSharedKey.Scramble()}";
    }
}
