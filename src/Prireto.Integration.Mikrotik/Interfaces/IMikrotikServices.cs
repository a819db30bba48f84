/*
 * Operations on one router whose methods take no router configuration; instances come from
 * IMikrotikServicesFactory.Build, which takes a connection config. The methods cover read queries,
 * file download, upload and deletion, reboot, settings updates and enabling a service.
 * ProgressChanged carries ProgressEventArgs to subscribers. The main connection test has both a
 * blocking form and a Task-returning form.
 */
using Prireto.Common.Core.EventArgs;
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable once InconsistentNaming
public interface IMikrotikServices
{
    event EventHandler<ProgressEventArgs> ProgressChanged;

    MainRouterConnectionInfo GetMainRouterConnectionInfo();
    MainRouterConnectionTestResult TestMainRouterConnection(bool executePing = true);
    /// <summary>
    /// Task-returning form of TestMainRouterConnection, with the same default of running the ping.
    /// </summary>
    Task<MainRouterConnectionTestResult> TestMainRouterConnectionAsync(bool executePing = true);
    RouterInfo GetRouterInfo(CancellationToken cancellationToken = default);
    RouterInfo GetRouterVersionAndUicc(CancellationToken cancellationToken = default);
    RouterInfo GetInterfaceWireless(CancellationToken cancellationToken = default);
    RouterInfo GetWirelessSecurityProfiles(CancellationToken cancellationToken = default);
    RouterInfo GetHotspotUserProfiles(CancellationToken cancellationToken = default);
    RouterServicesInfo GetRouterServicesInfo(CancellationToken cancellationToken = default);
    VirtualRouterInfo GetVirtualRouterInfo(CancellationToken cancellationToken = default);
    IList<ServiceLogLine> GetServiceLogs();
    /// <summary>
    /// File transfers report only a bool, while DeleteFile and RebootRouter return typed response
    /// objects.
    /// </summary>
    bool DownloadFiles(string destination);
    /// <summary>
    /// eraseBeforeUpload defaults to false, so callers must ask for erasing explicitly.
    /// </summary>
    bool UploadFiles(string sourceFolder, string destinationRootFolder, bool eraseBeforeUpload = false);
    MKFileDeleteResponse DeleteFile(string filePath);
    MKRouterRebootResponse RebootRouter();
    bool UpdateWirelessNetworkSettings(WirelessNetworkUpdateSettings updateSettings);
    bool UpdateWPAKeySettings(WPAKeysUpdateSettings updateSettings);
    bool UpdateBandwidthSettings(BandwidthUpdateSettings updateSettings);
    MKServiceEnableResponse EnableService(string serviceName);
    /// <summary>
    /// Unlike IMikrotikRouterServices.GetRouterStatistics, this takes a configurationId instead of
    /// a RouterConfiguration, and its token has no default, so every caller must pass one.
    /// </summary>
    RouterStatisticsRecord GetRouterStatistics(long batchId, long configurationId, CancellationToken cancellationToken);
}
