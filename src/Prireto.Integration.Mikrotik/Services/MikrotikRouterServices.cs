/*
 * Runs queries against individual client routers by combining each RouterConfiguration with
 * default credentials and ports read from the application configuration. The defaults are read
 * once in the constructor and kept for the object's lifetime. Each public query then builds a new
 * services object via BuildServices and passes the call on to it. In BuildServices,
 * router-specific values override the defaults and the backup port lists are merged.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;
using Prireto.Integration.Mikrotik.Utils;
using Microsoft.Extensions.Logging;

namespace Prireto.Integration.Mikrotik.Services;

public class MikrotikRouterServices : MikrotikRouterServicesBase, IMikrotikRouterServices
{
    private readonly ILogger<MikrotikRouterServices> _logger;
    /// <summary>
    /// Snapshot of the configured client-router defaults; configuration changes made after
    /// construction are not seen by this instance.
    /// </summary>
    private readonly DefaultRouterConnectionInfo _defaultRouterConnectionInfo;

    public MikrotikRouterServices(ILoggerFactory loggerFactory) : base(loggerFactory)
    {
        _logger = _loggerFactory.CreateLogger<MikrotikRouterServices>();
        _defaultRouterConnectionInfo = GetDefaultRouterConnectionInfo();

        _logger.LogInformation("MikrotikRouterServices.Constructor");
    }

    // Settings from configuration
    public DefaultRouterConnectionInfo GetDefaultRouterConnectionInfo()
    {
        // When no connection name is configured these settings come back as a fresh
        // ConnectionInfoSettings, so the defaults carry whatever that type holds on construction.
        var connectionInfoSettings = GetConnectionInfoSettings();

        var result = new DefaultRouterConnectionInfo
        {
            UserName = connectionInfoSettings.ClientRouterUserName,
            Password = connectionInfoSettings.ClientRouterPassword,
            Port = connectionInfoSettings.ClientRouterPort
        };

        // Backup ports skip the primary port and repeats, keeping first-seen order; for example,
        // port 8728 with configured backups 8729,8728,8729 gives [8729].
        foreach (var port in connectionInfoSettings.ClientRouterBackupPorts)
        {
            if (port != result.Port && !result.BackupPorts.Contains(port))
            {
                result.BackupPorts.Add(port);
            }
        }

        return result;
    }

    public RouterStatisticsRecord GetRouterStatistics(RouterConfiguration routerConfiguration, long batchId, CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);
        // batchId and the router's Id are forwarded as given; this class does not interpret them.
        return mikrotikServices.GetRouterStatistics(batchId, routerConfiguration.Id, cancellationToken);
    }

    public RouterInfo GetRouterInfo(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);
        var result = mikrotikServices.GetRouterInfo(cancellationToken);

        return result;
    }

    public RouterInfo GetRouterVersionAndUicc(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);
        var result = mikrotikServices.GetRouterVersionAndUicc(cancellationToken);

        return result;
    }

    public RouterInfo GetInterfaceWireless(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);
        var result = mikrotikServices.GetInterfaceWireless(cancellationToken);

        return result;
    }

    public RouterInfo GetWirelessSecurityProfiles(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);
        var result = mikrotikServices.GetWirelessSecurityProfiles(cancellationToken);

        return result;
    }

    public RouterInfo GetHotspotUserProfiles(RouterConfiguration routerConfiguration, CancellationToken cancellationToken = default)
    {
        var mikrotikServices = BuildServices(routerConfiguration);
        var result = mikrotikServices.GetHotspotUserProfiles(cancellationToken);

        return result;
    }

    private static MikrotikConnectionConfig BuildConnectionConfig(RouterConfiguration routerConfiguration,
        string userName, string password, int port, IList<int> backupPorts)
    {
        var result = new MikrotikConnectionConfig
        {
            Name = routerConfiguration.Name,
            Host = routerConfiguration.IpAddress,
            Port = port,
            UserName = userName,
            Password = password,
        };

        foreach (var backupPort in backupPorts)
        {
            if (result.Port != backupPort && !result.BackupPorts.Contains(backupPort))
            {
                result.BackupPorts.Add(backupPort);
            }
        }

        return result;
    }

    /// <summary>
    /// Each field falls back to the default only when the router leaves it unset: a null or empty
    /// user name or password, or port 0.
    /// </summary>
    private IMikrotikServices BuildServices(RouterConfiguration routerConfiguration)
    {
        var userName = _defaultRouterConnectionInfo.UserName;
        if (!string.IsNullOrEmpty(routerConfiguration.UserName))
        {
            userName = routerConfiguration.UserName;
        }

        var password = _defaultRouterConnectionInfo.Password;
        if (!string.IsNullOrEmpty(routerConfiguration.Password))
        {
            password = routerConfiguration.Password;
        }

        var port = _defaultRouterConnectionInfo.Port;
        if (routerConfiguration.Port != 0)
        {
            port = routerConfiguration.Port;
        }

        // ToList copies the router's backup ports, so adding defaults does not change the
        // RouterConfiguration; its own ports come first, then defaults not already listed and not
        // equal to the chosen port.
        var backupPorts = routerConfiguration.BackupPorts.ToList();
        foreach (var backupPort in _defaultRouterConnectionInfo.BackupPorts)
        {
            if (!backupPorts.Contains(backupPort) && backupPort != port)
            {
                backupPorts.Add(backupPort);
            }
        }

        // BuildConnectionConfig filters again, dropping repeats and the primary port, which may
        // still sit among the router's own backups; for example, router port 8729 with backups
        // [8729, 8730] and default backups [8730, 8731] adds only 8730 and 8731 as backups.
        var connectionConfig = BuildConnectionConfig(routerConfiguration, userName, password, port, backupPorts);
        var provider = new MikrotikConnectionConfigProvider(connectionConfig);

        // This class keeps no services object between queries; every call gets a newly built one.
        return new MikrotikServices(provider, _loggerFactory);
    }
}
