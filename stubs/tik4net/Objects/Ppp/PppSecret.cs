// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Ppp;

[TikEntity("/ppp/secret")]
public class PppSecret
{
    public string CallerId { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public bool Disabled { get; set; }
    public string Id { get; set; } = string.Empty;
    public int LimitBytesIn { get; set; }
    public int LimitBytesOut { get; set; }
    public string LocalAddress { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string Profile { get; set; } = string.Empty;
    public string RemoteAddress { get; set; } = string.Empty;
    public string RemoteIpv6Prefix { get; set; } = string.Empty;
    public string Routes { get; set; } = string.Empty;
    public string Service { get; set; } = string.Empty;
}
