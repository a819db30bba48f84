/*
 * Router operations where each call names its target router by a RouterConfiguration or, for
 * service info, optionally by name. The interface is also observable and pushes
 * RouterConfigurationUpdateEvent values to subscribers. Initialize and Refresh take and return
 * nothing. State is read through the MainRouterReachable, ActiveConnectionInfo and
 * RouterConfigurations properties.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Prireto.Common.Core.EventArgs;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Domain.Events;

namespace Prireto.Integration.Mikrotik.Interfaces;

public interface IRouterServices : IObservable<RouterConfigurationUpdateEvent>
{
    void Initialize();
    void Refresh();
    bool MainRouterReachable { get; }
    MainRouterConnectionInfo ActiveConnectionInfo { get; }
    IList<RouterConfiguration> RouterConfigurations { get; }
    /// <summary>
    /// Overloads that take an EventHandler let callers follow transfer progress; the shorter
    /// overloads leave it out.
    /// </summary>
    bool DownloadFiles(RouterConfiguration vehicleConfiguration, string destinationFolder, EventHandler<ProgressEventArgs> downloadProgressChanged);
    bool DownloadFiles(RouterConfiguration vehicleConfiguration, string destinationFolder);
    bool UploadFiles(RouterConfiguration vehicleConfiguration, string sourceFolder, string destinationRootFolder, bool eraseBefore, EventHandler<ProgressEventArgs> downloadProgressChanged);
    bool UploadFiles(RouterConfiguration vehicleConfiguration, string sourceFolder, string destinationRootFolder, bool eraseBefore);
    MKFileDeleteResponse DeleteFile(RouterConfiguration routerConfiguration, string fullFileName);
    MKRouterRebootResponse RebootRouter(RouterConfiguration routerConfiguration);
    bool UpdateWirelessNetworkSettings(RouterConfiguration routerConfiguration, WirelessNetworkUpdateSettings updateSettings);
    bool UpdateWPAKeySettings(RouterConfiguration routerConfiguration, WPAKeysUpdateSettings updateSettings);
    bool UpdateBandwidthSettings(RouterConfiguration routerConfiguration, BandwidthUpdateSettings updateSettings);
    /// <summary>
    /// Takes a progress handler directly, where IMikrotikServices exposes progress through its
    /// ProgressChanged event instead.
    /// </summary>
    RouterInfo GetRouterInfo(RouterConfiguration routerConfiguration, EventHandler<ProgressEventArgs> servicesProgressChanged, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns a list of RouterServicesInfo and reports progress with RouterServicesCheckEventArgs
    /// rather than the ProgressEventArgs used elsewhere.
    /// </summary>
    IList<RouterServicesInfo> GetAllRouterServicesInfo(EventHandler<RouterServicesCheckEventArgs> servicesProgressChanged, CancellationToken cancellationToken = default);
    /// <summary>
    /// timeOutSeconds defaults to 7 seconds.
    /// </summary>
    RouterServicesInfo GetRouterServiceInfo(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default, int timeOutSeconds = 7);
    /// <summary>
    /// Same lookup with the same 7-second default, but the router is named by a string instead of a
    /// configuration.
    /// </summary>
    RouterServicesInfo GetRouterServiceInfo(string name, CancellationToken cancellationToken = default, int timeOutSeconds = 7);
    MKServiceEnableResponse EnableService(RouterConfiguration routerConfiguration, string serviceName);

}
