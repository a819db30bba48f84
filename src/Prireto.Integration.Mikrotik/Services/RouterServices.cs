/*
 * Coordinates work with a main router and with the client routers it reports as active
 * connections. An in-memory list of router configurations is loaded from
 * IRouterConfigurationInfoProvider. Initialize and Refresh merge that list with the main router's
 * active connections and then drop the filtered entries. Every per-router operation builds a fresh
 * MikrotikServices for that router and delegates to it. Changes to configurations, such as new
 * routers, port switches and data read from a router, are written back through
 * SaveRouterConfigurations. GetRouterInfo also pushes a RouterConfigurationUpdateEvent to
 * subscribed observers.
 */
using Prireto.Common.Core.EventArgs;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Domain.Events;
using Prireto.Integration.Mikrotik.Extensions;
using Prireto.Integration.Mikrotik.Interfaces;
using Prireto.Integration.Mikrotik.Utils;
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Timeout;

namespace Prireto.Integration.Mikrotik.Services;

public class RouterServices : IRouterServices, IObservable<RouterConfigurationUpdateEvent>
{
    private readonly ConnectionInfoSettings _connectionInfoSettings;
    private readonly IRouterConfigurationInfoProvider _configurationInfoProvider;
    private readonly ILoggerFactory _loggerFactory;
    private readonly ILogger<RouterServices> _logger;

    /// <summary>
    /// Both lists are replaced wholesale by Refresh. All other methods change the router list in
    /// place.
    /// </summary>
    private IList<FilteredRouterConfiguration> _filteredRouterConfigurations;
    private IList<RouterConfiguration> _routerConfigurations;

    /// <summary>
    /// Set only by ReadAllActiveConnections, so it reflects the last Initialize or Refresh.
    /// </summary>
    public bool MainRouterReachable { get; private set; }
    /// <summary>
    /// Holds a default instance until Initialize or Refresh stores the main router's answer. Name
    /// lookups in GetRouterServiceInfo(string) read this snapshot, not live data.
    /// </summary>
    public MainRouterConnectionInfo ActiveConnectionInfo { get; private set; } = new();

    /// <summary>
    /// Returns the live list reference. After Refresh, a reference obtained earlier points to the
    /// discarded list.
    /// </summary>
    public IList<RouterConfiguration> RouterConfigurations => _routerConfigurations;

    /// <summary>
    /// Only loads the stored lists. The main router is first contacted in Initialize or Refresh.
    /// </summary>
    public RouterServices(IConnectionInfoProvider connectionInfoProvider,
        IRouterConfigurationInfoProvider routerConfigurationInfoProvider, ILoggerFactory loggerFactory)
    {
        _configurationInfoProvider = routerConfigurationInfoProvider;
        _connectionInfoSettings = connectionInfoProvider.GetSettings();
        _loggerFactory = loggerFactory;
        _logger = loggerFactory.CreateLogger<RouterServices>();
        _routerConfigurations = _configurationInfoProvider.GetRouterConfigurations();
        _filteredRouterConfigurations = _configurationInfoProvider.GetFilteredRouterConfigurations();
    }

    /// <summary>
    /// Active connections are merged in before filtering, so entries that the merge adds are also
    /// subject to the filter.
    /// </summary>
    public void Initialize()
    {
        ActiveConnectionInfo = ReadAllActiveConnections();

        _routerConfigurations.UpdateFromActiveConnections(ActiveConnectionInfo.ActiveConnections);

        // remove everything we don't want
        _routerConfigurations.FilterOut(_filteredRouterConfigurations);
    }

    /// <summary>
    /// Unlike Initialize, this reloads both lists from the provider first, so any in-memory change
    /// that was not saved is lost.
    /// </summary>
    public void Refresh()
    {
        _routerConfigurations = _configurationInfoProvider.GetRouterConfigurations();
        _filteredRouterConfigurations = _configurationInfoProvider.GetFilteredRouterConfigurations();

        ActiveConnectionInfo = ReadAllActiveConnections();

        _routerConfigurations.UpdateFromActiveConnections(ActiveConnectionInfo.ActiveConnections);

        // remove everything we don't want
        _routerConfigurations.FilterOut(_filteredRouterConfigurations);
    }

    /// <summary>
    /// A new service object is built per call. The bool comes straight from the service.
    /// </summary>
    public bool UpdateWirelessNetworkSettings(RouterConfiguration routerConfiguration,
        WirelessNetworkUpdateSettings updateSettings)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        return mikrotikServices.UpdateWirelessNetworkSettings(updateSettings);
    }

    public bool UpdateWPAKeySettings(RouterConfiguration routerConfiguration, WPAKeysUpdateSettings updateSettings)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        return mikrotikServices.UpdateWPAKeySettings(updateSettings);
    }

    public bool UpdateBandwidthSettings(RouterConfiguration routerConfiguration,
        BandwidthUpdateSettings updateSettings)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        return mikrotikServices.UpdateBandwidthSettings(updateSettings);
    }

    /// <summary>
    /// The handler is attached only to this short-lived service instance. It therefore receives
    /// progress for this one call.
    /// </summary>
    public RouterInfo GetRouterInfo(RouterConfiguration routerConfiguration, EventHandler<ProgressEventArgs> servicesProgressChanged,
        CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        mikrotikServices.ProgressChanged += servicesProgressChanged;

        var routerInfo = mikrotikServices.GetRouterInfo(cancellationToken);

        // The passed-in configuration is updated first. DoUpdateRouterConfigurations then copies
        // it onto the stored entry with the same name and saves.
        routerConfiguration.UpdateFrom(routerInfo);

        DoUpdateRouterConfigurations(routerConfiguration);

        // Observers are told only when the configuration reports updates. An unchanged router
        // raises no event.
        if (routerConfiguration.HasUpdates)
        {
            Notify(new RouterConfigurationUpdateEvent(routerConfiguration));
        }

        return routerInfo;
    }

    /// <summary>
    /// Queries the main router afresh, without touching ActiveConnectionInfo or
    /// MainRouterReachable. It then checks each unfiltered active connection in name order with a
    /// 7-second timeout and returns one result per connection processed.
    /// </summary>
    public IList<RouterServicesInfo> GetAllRouterServicesInfo(
        EventHandler<RouterServicesCheckEventArgs> servicesProgressChanged,
        CancellationToken cancellationToken = default)
    {
        var routerServicesInfos = new List<RouterServicesInfo>();

        var mainRouterConnectionConfig = GetMainConnectionConfig();

        var mikrotikServices = BuildServices(mainRouterConnectionConfig);

        var mainRouterConnectionInfo = mikrotikServices.GetMainRouterConnectionInfo();

        // An offline main router yields an empty list and raises no progress events.
        if (!mainRouterConnectionInfo.Online) return routerServicesInfos;

        var activeConnections =
            mainRouterConnectionInfo.ActiveConnections.OrderBy(item => item.Name).ToList();

        // The total is taken after filtering, so progress counts only connections that will
        // actually be checked.
        activeConnections.FilterOut(_filteredRouterConfigurations);

        // Progress is 1-based and is raised before each item. For 3 connections the events read
        // 1/3, 2/3 and 3/3, and the error count covers only the items already finished.
        var itemProgressStart = 1;
        var itemProgressTotal = activeConnections.Count;
        var itemProgressErrorCount = 0;

        foreach (var activeConnection in activeConnections)
        {
            _logger.LogInformation("Processing [{activeConnection}]", activeConnection);

            var itemPath = $"Processing [{activeConnection.Name}] on [{activeConnection.Address}]";

            // Cancelling returns the results gathered so far and skips the backup-port save below.
            if (cancellationToken.IsCancellationRequested) return routerServicesInfos;

            servicesProgressChanged?.Invoke(this, new RouterServicesCheckEventArgs(itemProgressStart, itemProgressTotal, itemProgressErrorCount, itemPath));

            // An unknown router gets a new configuration here, which is saved at once.
            var routerConfiguration = BuildRouterConfiguration(activeConnection);

            var servicesInfo = GetRouterServiceInfo(routerConfiguration, cancellationToken, 7);

            routerServicesInfos.Add(servicesInfo);

            if (servicesInfo.HasErrors()) itemProgressErrorCount++;

            itemProgressStart++;
        }

        // update port for backup ports used
        var configurationUpdates = 0;

        // When a router answered on a backup port, that port becomes its stored port. The name
        // match here uses exact string equality, unlike the case-insensitive lookups elsewhere.
        foreach (var servicesInfo in routerServicesInfos)
        {
            if (!servicesInfo.BackupPortUsed) continue;

            var updateRouterConfiguration =
                _routerConfigurations.FirstOrDefault(item => item.Name == servicesInfo.Name);

            if (updateRouterConfiguration != null && updateRouterConfiguration.Port != servicesInfo.Port)
            {
                updateRouterConfiguration.Port = servicesInfo.Port;
                configurationUpdates++;
            }
        }

        // All port changes are persisted with a single save, and only if at least one port
        // changed.
        if (configurationUpdates > 0) _configurationInfoProvider.SaveRouterConfigurations(_routerConfigurations);

        return routerServicesInfos;
    }

    /// <summary>
    /// Resolves the name case-insensitively against the last stored active connections. An unknown
    /// name returns a result with only Name, ErrorMessage and StartTime set, and no exception is
    /// thrown.
    /// </summary>
    public RouterServicesInfo GetRouterServiceInfo(string routerName, CancellationToken cancellationToken = default, int timeOutSeconds = 7)
    {
        var activeConnection = ActiveConnectionInfo.ActiveConnections.FirstOrDefault(item =>
            string.Compare(item.Name, routerName, StringComparison.InvariantCultureIgnoreCase) == 0);

        if (activeConnection == null)
        {
            var servicesInfo = new RouterServicesInfo
            {
                Name = routerName,
                ErrorMessage = $"Router [{routerName}] not found in list of active connections",
                StartTime = DateTime.UtcNow
            };

            return servicesInfo;
        }

        var routerConfiguration = BuildRouterConfiguration(activeConnection);

        return GetRouterServiceInfo(routerConfiguration, cancellationToken, timeOutSeconds);
    }

    /// <summary>
    /// Runs the router query under a Polly timeout. A timeout returns the prefilled result carrying
    /// an error message. Any other exception is logged and rethrown to the caller.
    /// </summary>
    public RouterServicesInfo GetRouterServiceInfo(RouterConfiguration routerConfiguration,
        CancellationToken cancellationToken = default, int timeOutSeconds = 7)
    {
        var servicesInfo = new RouterServicesInfo
        {
            Name = routerConfiguration.Name,
            Host = routerConfiguration.IpAddress,
            Port = routerConfiguration.Port,
            StartTime = DateTime.UtcNow
        };

        // Replaced through the out parameter once the query completes. The prefilled servicesInfo
        // is used only on early exits.
        var routerServiceInfo = new RouterServicesInfo();

        // Cancellation before the start returns the prefilled result with no error message.
        if (cancellationToken.IsCancellationRequested) return servicesInfo;

        try
        {
            // The pessimistic strategy lets the caller stop waiting even if the delegate ignores
            // cancellation. The delegate may keep running in the background after the timeout
            // fires.
            var timeoutPolicy =
                Policy.Timeout(
                    timeOutSeconds,
                    TimeoutStrategy.Pessimistic,
                    (context, timespan, task) =>
                    {
                        _logger.LogInformation($"Operation timed out after {timespan.TotalSeconds} seconds.");
                    });

            // The out parameter writes into the captured local routerServiceInfo, which is
            // returned below.
            timeoutPolicy.Execute(() => { DoActualGetRouterServiceInfo(routerConfiguration, cancellationToken, out routerServiceInfo); });
        }
        catch (TimeoutRejectedException ex)
        {
            // A timeout is treated as a normal outcome. The router is reported as not responding
            // instead of failing the caller.
            _logger.LogInformation("Polly Timeout on GetRouterServiceInfo. Per design. Correct behavior.[{message}]", ex.Message);

            servicesInfo.ErrorMessage = "Time out. Router not responding..";
            return servicesInfo;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed  in RouterServices.GetRouterServiceInfo() " + ex.Message);
            // Rethrowing means a single failing router ends GetAllRouterServicesInfo and discards
            // its partial results.
            throw;
        }

        // This object comes from the router service, so its fields are whatever that call filled
        // in.
        return routerServiceInfo;
    }

    /// <summary>
    /// Returns the stored configuration whose name matches case-insensitively. Otherwise it builds
    /// one from the client-router defaults, adds it to the list, and saves the list immediately.
    /// </summary>
    private RouterConfiguration BuildRouterConfiguration(MKActiveConnection activeConnection)
    {
        var matchingRouterConfiguration = _routerConfigurations.FirstOrDefault(item =>
            string.Compare(item.Name, activeConnection.Name, StringComparison.InvariantCultureIgnoreCase) == 0);

        if (matchingRouterConfiguration != null) return matchingRouterConfiguration;

        var newRouterConfiguration = new RouterConfiguration
        {
            Name = activeConnection.Name,
            IpAddress = activeConnection.Address,
            Port = _connectionInfoSettings.ClientRouterPort,
            UserName = _connectionInfoSettings.ClientRouterUserName,
            Password = _connectionInfoSettings.ClientRouterPassword
        };

        // Backup ports skip the primary port. For example, primary 1000 with defaults [1000, 2000]
        // gives backups [2000].
        foreach (var backupPort in _connectionInfoSettings.ClientRouterBackupPorts)
            if (backupPort != newRouterConfiguration.Port)
                newRouterConfiguration.BackupPorts.Add(backupPort);

        _routerConfigurations.Add(newRouterConfiguration);

        _configurationInfoProvider.SaveRouterConfigurations(_routerConfigurations);

        return newRouterConfiguration;
    }

    private void DoActualGetRouterServiceInfo(RouterConfiguration routerConfiguration,
        CancellationToken cancellationToken, out RouterServicesInfo routerServicesInfo)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        routerServicesInfo = mikrotikServices.GetRouterServicesInfo(cancellationToken);
    }

    /// <summary>
    /// The result is true whenever DownloadFiles returns, so failures reach the caller only as
    /// exceptions.
    /// </summary>
    public bool DownloadFiles(RouterConfiguration routerConfiguration, string destinationFolder,
        EventHandler<ProgressEventArgs> downloadProgressChanged)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        mikrotikServices.ProgressChanged += downloadProgressChanged;

        mikrotikServices.DownloadFiles(destinationFolder);

        return true;
    }

    /// <summary>
    /// Same as the overload above, but without progress reporting.
    /// </summary>
    public bool DownloadFiles(RouterConfiguration routerConfiguration, string destinationFolder)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        mikrotikServices.DownloadFiles(destinationFolder);

        return true;
    }

    /// <summary>
    /// The handler is attached to this call's service only. eraseBefore is passed through to the
    /// service unchanged.
    /// </summary>
    public bool UploadFiles(RouterConfiguration routerConfiguration, string sourceFolder, string destinationRootFolder,
        bool eraseBefore, EventHandler<ProgressEventArgs> downloadProgressChanged)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        mikrotikServices.ProgressChanged += downloadProgressChanged;

        mikrotikServices.UploadFiles(sourceFolder, destinationRootFolder, eraseBefore);

        return true;
    }

    public bool UploadFiles(RouterConfiguration routerConfiguration, string sourceFolder, string destinationRootFolder,
        bool eraseBefore)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        mikrotikServices.UploadFiles(sourceFolder, destinationRootFolder, eraseBefore);

        return true;
    }

    /// <summary>
    /// The response comes straight from the service, with no change to stored configurations.
    /// </summary>
    public MKFileDeleteResponse DeleteFile(RouterConfiguration routerConfiguration, string fullFileName)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        return mikrotikServices.DeleteFile(fullFileName);
    }

    public MKRouterRebootResponse RebootRouter(RouterConfiguration routerConfiguration)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        return mikrotikServices.RebootRouter();
    }

    public MKServiceEnableResponse EnableService(RouterConfiguration routerConfiguration, string serviceName)
    {
        var mikrotikServices = BuildServices(routerConfiguration);

        return mikrotikServices.EnableService(serviceName);
    }

    /// <summary>
    /// Nothing is saved when no stored entry matches. The match may be the very object passed in,
    /// in which case UpdateFrom runs on itself before the save.
    /// </summary>
    private void DoUpdateRouterConfigurations(RouterConfiguration routerConfiguration)
    {
        var matchingRouterConfiguration = _routerConfigurations.FirstOrDefault(item =>
            string.Compare(item.Name, routerConfiguration.Name, StringComparison.InvariantCultureIgnoreCase) == 0);

        if (matchingRouterConfiguration != null)
        {
            matchingRouterConfiguration.UpdateFrom(routerConfiguration);

            _configurationInfoProvider.SaveRouterConfigurations(_routerConfigurations);
        }
    }

    /// <summary>
    /// Each call builds a new provider and service pair. Nothing is cached or disposed here.
    /// </summary>
    private IMikrotikServices BuildServices(RouterConfiguration routerConfiguration)
    {
        var connectionConfigProvider = new MikrotikConnectionConfigProvider(routerConfiguration);

        return new MikrotikServices(connectionConfigProvider, _loggerFactory);
    }

    private IMikrotikServices BuildServices(MikrotikConnectionConfig connectionConfig)
    {
        var connectionConfigProvider = new MikrotikConnectionConfigProvider(connectionConfig);

        return new MikrotikServices(connectionConfigProvider, _loggerFactory);
    }

    /// <summary>
    /// Besides returning the info, this sets MainRouterReachable from the Online flag.
    /// </summary>
    private MainRouterConnectionInfo ReadAllActiveConnections()
    {
        var mainRouterConnectionConfig = GetMainConnectionConfig();

        var mikrotikServices = BuildServices(mainRouterConnectionConfig);

        var connectionInfo = mikrotikServices.GetMainRouterConnectionInfo();

        MainRouterReachable = connectionInfo.Online;

        return connectionInfo;
    }

    /// <summary>
    /// Rebuilt from the settings on every call, so no connection config object is shared between
    /// calls.
    /// </summary>
    private MikrotikConnectionConfig GetMainConnectionConfig()
    {
        var mainRouterConnectionConfig = new MikrotikConnectionConfig
        {
            Name = _connectionInfoSettings.ConnectionName,
            Host = _connectionInfoSettings.MainRouter,
            Port = _connectionInfoSettings.MainRouterPort,
            UserName = _connectionInfoSettings.MainRouterUserName,
            Password = _connectionInfoSettings.MainRouterPassword
        };

        return mainRouterConnectionConfig;
    }

    #region IObservable<RouterConfiguration>

    /// <summary>
    /// Shared with every Unsubscriber handed out. Subscribe ignores duplicates but still returns a
    /// disposer each time.
    /// </summary>
    private readonly List<IObserver<RouterConfigurationUpdateEvent>> _observers = new();

    public IDisposable Subscribe(IObserver<RouterConfigurationUpdateEvent> observer)
    {
        if (!_observers.Contains(observer))
            _observers.Add(observer);

        return new Unsubscriber(_observers, observer);
    }

    /// <summary>
    /// Observers must not unsubscribe from inside OnNext, because removing from the list during
    /// this foreach throws InvalidOperationException.
    /// </summary>
    protected void Notify(RouterConfigurationUpdateEvent message)
    {
        foreach (var observer in _observers) observer.OnNext(message);
    }

    /// <summary>
    /// Holds a reference to the same list that Subscribe fills.
    /// </summary>
    private class Unsubscriber : IDisposable
    {
        private readonly List<IObserver<RouterConfigurationUpdateEvent>> _observers;
        private readonly IObserver<RouterConfigurationUpdateEvent>? _observer;

        public Unsubscriber(List<IObserver<RouterConfigurationUpdateEvent>> observers,
            IObserver<RouterConfigurationUpdateEvent>? observer)
        {
            _observers = observers;
            _observer = observer;
        }

        public void Dispose()
        {
            // Removal happens only if the observer is still present, so disposing twice, or
            // disposing one of several disposers for the same observer, has no further effect.
            if (_observer != null && _observers.Contains(_observer)) _observers.Remove(_observer);
        }
    }

    #endregion
}
