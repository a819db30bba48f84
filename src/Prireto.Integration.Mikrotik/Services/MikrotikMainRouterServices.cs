/*
 * Exposes connection checks against the main router configured for the application. Each call
 * reads the main connection settings, builds a fresh Mikrotik services object for them through the
 * base class, and forwards the request to it, so nothing is kept between calls.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;
using Microsoft.Extensions.Logging;

namespace Prireto.Integration.Mikrotik.Services;

public class MikrotikMainRouterServices : MikrotikRouterServicesBase, IMikrotikMainRouterServices
{
    private readonly ILogger<MikrotikMainRouterServices> _logger;

    public MikrotikMainRouterServices(ILoggerFactory loggerFactory) : base(loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<MikrotikMainRouterServices>();

        _logger.LogInformation("MikrotikMainRouterServices.Constructor");
    }

    /// <summary>
    /// executePing is passed through unchanged, and the main settings are read again on every call.
    /// </summary>
    public MainRouterConnectionTestResult TestMainRouterConnection(bool executePing = true)
    {
        var connectionConfig = GetMainConnectionConfig();
        var mikrotikServices = BuildServices(connectionConfig);
        return mikrotikServices.TestMainRouterConnection(executePing);
    }

    public MainRouterConnectionInfo GetMainRouterConnectionInfo()
    {
        var connectionConfig = GetMainConnectionConfig();
        var mikrotikServices = BuildServices(connectionConfig);
        return mikrotikServices.GetMainRouterConnectionInfo();
    }
}
