/*
 * Adds services, active connections and PPP secrets to RouterInfoBase. Each list starts empty and
 * can only be filled, not replaced.
 */
using Prireto.Integration.Mikrotik.Domain.Base;

namespace Prireto.Integration.Mikrotik.Domain;

public class VirtualRouterInfo : RouterInfoBase
{
    public IList<MKService> Services { get; } = new List<MKService>();
    public IList<MKActiveConnection> Connections { get; } = new List<MKActiveConnection>();
    public IList<MKPppSecret> Secrets { get; } = new List<MKPppSecret>();
}
