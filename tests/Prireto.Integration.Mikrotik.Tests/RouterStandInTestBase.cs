using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;
using RouterOs;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prireto.Integration.Mikrotik.Tests;

// Each test: the router stand-in freshly started in-process, and an empty configuration store (the Configuration folder of a new working directory).
public abstract class RouterStandInTestBase : IDisposable
{
    protected readonly RouterOsServer _server;
    /// <summary>
    /// Captured at construction so Dispose can move back before deleting the temporary folder.
    /// </summary>
    private readonly string _previousDirectory = Directory.GetCurrentDirectory();

    protected ILoggerFactory LoggerFactory { get; } = NullLoggerFactory.Instance;
    protected string WorkDirectory { get; } = Directory.CreateTempSubdirectory("mikrotik-tests-").FullName;

    protected RouterStandInTestBase()
    {
        // Must come before the first provider is used, since the configuration store lives under
        // the current directory.
        Directory.SetCurrentDirectory(WorkDirectory);
        _server = RouterOsServer.Start(Path.Combine(AppContext.BaseDirectory, "routers.json"));
    }

    public void Dispose()
    {
        _server.Dispose();
        // Restored before the recursive delete, so the process no longer sits in the folder being
        // removed.
        Directory.SetCurrentDirectory(_previousDirectory);
        Directory.Delete(WorkDirectory, true);
    }

    // as the caller does: find the routers, store them, read them back with the settings' user, password and ports
    protected RouterServices InitializedRouterServices()
    {
        RouterConfigurationInfoProvider store = new RouterConfigurationInfoProvider();
        RouterServices routerServices = new RouterServices(new ConnectionInfoProvider(), store, LoggerFactory);
        routerServices.Initialize();
        store.SaveRouterConfigurations(routerServices.RouterConfigurations);
        routerServices.Refresh();
        return routerServices;
    }

    protected static RouterConfiguration Router(RouterServices routerServices, string name)
    {
        return routerServices.RouterConfigurations.Single(item => item.Name == name);
    }

    protected static RouterConfiguration MainRouter()
    {
        ConnectionInfoSettings settings = new ConnectionInfoProvider().GetSettings();
        // Built from the connection settings alone, not from the store, so it can be used before
        // any Initialize.
        return new RouterConfiguration { Name = "CHR-Main", IpAddress = settings.MainRouter, Port = settings.MainRouterPort, UserName = settings.MainRouterUserName, Password = settings.MainRouterPassword };
    }
}
