// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Ip.Hotspot;

[TikEntity("/ip/hotspot/user")]
public class HotspotUser
{
    public string Id { get; set; } = string.Empty;
    public string Server { get; set; } = string.Empty;
}
