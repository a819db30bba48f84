/*
 * Provides shared plumbing for the router service classes. It reads the application's connection
 * name, loads the matching connection settings section, and turns those settings into connection
 * configs and services objects. Settings are looked up again on every call rather than cached. The
 * logger factory given to the constructor is handed on to every services object built here.
 */
using Prireto.Common.Core.Configuration;
using Prireto.Common.Core.Extensions;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;
using Prireto.Integration.Mikrotik.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Prireto.Integration.Mikrotik.Services;

public class MikrotikRouterServicesBase
{
    /// <summary>
    /// Passed to each MikrotikServices built here and in derived classes.
    /// </summary>
    protected readonly ILoggerFactory _loggerFactory;

    /// <summary>
    /// Only ConnectionName is read from these settings by this class; the other properties are
    /// loaded but not used here.
    /// </summary>
    private class ApplicationSettings
    {
        public string ApplicationId { get; set; } = "Prireto.Router.MaintenanceApp";
        public string ApplicationName { get; set; } = "Prireto.Router.MaintenanceApp";
        public string ApplicationVersion { get; set; } = "1.0";

        public string OutputDirectory { get; set; } = string.Empty;
        public string WorkingDirectory { get; set; } = string.Empty;
        public string ConnectionName { get; set; } = string.Empty;

    }

    protected MikrotikRouterServicesBase(ILoggerFactory loggerFactory)
    {
        _loggerFactory = loggerFactory;
    }

    protected IMikrotikServices BuildServices(MikrotikConnectionConfig connectionConfig)
    {
        var provider = new MikrotikConnectionConfigProvider(connectionConfig);
        return new MikrotikServices(provider, _loggerFactory);
    }

    /// <summary>
    /// Host, port and credentials come from the Main* settings, but the backup ports are the client
    /// router list, taken as is without removing the main port or repeats.
    /// </summary>
    protected MikrotikConnectionConfig GetMainConnectionConfig()
    {
        var connectionInfoSettings = GetConnectionInfoSettings();

        var result = new MikrotikConnectionConfig
        {
            Name = connectionInfoSettings.ConnectionName,
            Host = connectionInfoSettings.MainRouter,
            Port = connectionInfoSettings.MainRouterPort,
            UserName = connectionInfoSettings.MainRouterUserName,
            Password = connectionInfoSettings.MainRouterPassword,
            BackupPorts = connectionInfoSettings.ClientRouterBackupPorts
        };

        return result;
    }

    protected ConnectionInfoSettings GetConnectionInfoSettings()
    {
        var applicationSettings = GetApplicationSettings();
        var connectionName = applicationSettings.ConnectionName;
        // Without a connection name no section can be chosen, so an empty ConnectionInfoSettings
        // is returned.
        if (string.IsNullOrEmpty(connectionName))
        {
            return new ConnectionInfoSettings();
        }

        var configuration = ConfigurationHelper.Get();

        // In Microsoft.Extensions.Configuration the colon is the hierarchy separator and the dot
        // is part of the key, so with connection name Prod the section read is the top-level key
        // ConnectionInfo.Prod.
        var connectionInfoKey = $"ConnectionInfo.{connectionName}";
        var connectionInfoSettings = configuration.GetSection(connectionInfoKey);
        if (connectionInfoSettings == null)
        {
            return new ConnectionInfoSettings();
        }

        var result = new ConnectionInfoSettings
        {
            ConnectionName = connectionInfoSettings.GetString("ConnectionName"),
            MainRouter = connectionInfoSettings.GetString("MainRouter"),
            MainRouterPort = connectionInfoSettings.GetInteger("MainRouterPort"),
            MainRouterUserName = connectionInfoSettings.GetString("MainRouterUserName"),
            MainRouterPassword = connectionInfoSettings.GetString("MainRouterPassword"),
            ClientRouterPort = connectionInfoSettings.GetInteger("ClientRouterPort"),
            ClientRouterUserName = connectionInfoSettings.GetString("ClientRouterUserName"),
            ClientRouterPassword = connectionInfoSettings.GetString("ClientRouterPassword")
        };

        // Backup ports are stored as one comma-separated string and split into integers by
        // ToListOfInt; a missing or empty value leaves the list as initialised.
        var clientRouterBackupPorts = connectionInfoSettings.GetString("ClientRouterBackupPorts");
        if (!string.IsNullOrEmpty(clientRouterBackupPorts))
        {
            var backupPorts = clientRouterBackupPorts.ToListOfInt(",");

            foreach (var backupPort in backupPorts)
            {
                result.ClientRouterBackupPorts.Add(backupPort);
            }
        }

        return result;
    }

    private ApplicationSettings GetApplicationSettings()
    {
        // These keys use the colon, so they sit under the Application section, for example
        // Application:ConnectionName.
        var configuration = ConfigurationHelper.Get();

        var result = new ApplicationSettings
        {
            ApplicationId = configuration.GetString("Application:ApplicationId"),
            ApplicationName = configuration.GetString("Application:ApplicationName"),
            ApplicationVersion = configuration.GetString("Application:ApplicationVersion"),

            OutputDirectory = configuration.GetString("Application:OutputDirectory"),
            WorkingDirectory = configuration.GetString("Application:WorkingDirectory"),
            ConnectionName = configuration.GetString("Application:ConnectionName")

        };

        return result;
    }
}
