/*
 * Keeps a hotspot user profile's rate limit; the parameterless constructor leaves it empty.
 */
using tik4net.Objects.Ip.Hotspot;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKHotspotUserProfile
{
    public string RateLimit { get; set; } = string.Empty;

    public MKHotspotUserProfile()
    {
    }

    public MKHotspotUserProfile(HotspotUserProfile tik4NetObject)
    {
        this.RateLimit = tik4NetObject.RateLimit;
    }
}
