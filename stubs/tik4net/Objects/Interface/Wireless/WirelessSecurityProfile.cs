// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Interface.Wireless;

/// <summary>
/// No TikProperty attributes here, unlike tik4net, where each property names its RouterOS field.
/// </summary>
[TikEntity("/interface/wireless/security-profiles")]
public class WirelessSecurityProfile
{
    public enum SecurityProfileMode
    {
        None,
        StaticKeysRequired,
        StaticKeysOptional,
        DynamicKeys
    }

    public string AuthenticationTypes { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public string GroupCiphers { get; set; } = string.Empty;
    public string GroupKeyUpdate { get; set; } = string.Empty;
    public string Id { get; set; } = string.Empty;
    public bool ManagementProtection { get; set; }
    public string ManagementProtectionKey { get; set; } = string.Empty;
    public SecurityProfileMode Mode { get; set; }
    public string Name { get; set; } = string.Empty;
    public string SupplicantIdentiy { get; set; } = string.Empty;
    public string UnicastCiphers { get; set; } = string.Empty;
    public string Wpa2PreSharedKey { get; set; } = string.Empty;
    public string WpaPreSharedKey { get; set; } = string.Empty;
}
