/*
 * Copies the id and server of a tik4net hotspot user into a plain object once, when it is
 * constructed.
 */
using tik4net.Objects.Ip.Hotspot;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKHotspotUser
{
    public string Id { get; set; } = string.Empty;
    public string Server { get; set; } = string.Empty;

    public MKHotspotUser(HotspotUser tik4NetObject)
    {
        this.Id = tik4NetObject.Id;
        this.Server = tik4NetObject.Server;
    }
}
