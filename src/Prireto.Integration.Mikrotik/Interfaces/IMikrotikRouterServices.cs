/*
 * Router queries that take the target router's configuration on every call, unlike
 * IMikrotikServices, whose query methods take no configuration. Five of the queries return the
 * same RouterInfo type, each named for the part of the router it reads.
 */
using System.Threading;
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces;

public interface IMikrotikRouterServices
{
    DefaultRouterConnectionInfo GetDefaultRouterConnectionInfo();
    /// <summary>
    /// batchId comes from the caller rather than being produced here, and cancellation defaults to
    /// none.
    /// </summary>
    RouterStatisticsRecord GetRouterStatistics(RouterConfiguration routerConfiguration, long batchId, CancellationToken cancellationToken = default);
    RouterInfo GetRouterInfo(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default);
    RouterInfo GetRouterVersionAndUicc(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default);
    RouterInfo GetInterfaceWireless(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default);
    RouterInfo GetWirelessSecurityProfiles(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default);
    RouterInfo GetHotspotUserProfiles(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default);
}
