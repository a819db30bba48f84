/*
 * Extends the base router connection info with the main router's active connections and PPP
 * secrets, as lists created empty that cannot be replaced.
 */
using Prireto.Integration.Mikrotik.Domain.Base;

namespace Prireto.Integration.Mikrotik.Domain;

public class MainRouterConnectionInfo : RouterConnectionInfoBase
{
    public IList<MKActiveConnection> ActiveConnections { get; } = new List<MKActiveConnection>();
    public IList<MKPppSecret> Secrets { get; } = new List<MKPppSecret>();
}
