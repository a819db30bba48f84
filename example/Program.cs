// Example: the fleet maintenance app's use of the library. Needs the router stand-in and the SFTP setup (README).
using Microsoft.Extensions.Logging.Abstractions;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;

var configurationInfoProvider = new RouterConfigurationInfoProvider();
var routerServices = new RouterServices(new ConnectionInfoProvider(), configurationInfoProvider, NullLoggerFactory.Instance);

// find the client routers through the main router's VPN connections, store them, and read them back with the settings' user, password and ports
routerServices.Initialize();
configurationInfoProvider.SaveRouterConfigurations(routerServices.RouterConfigurations);
routerServices.Refresh();

var mainRouter = routerServices.ActiveConnectionInfo;
Console.WriteLine($"Main router {mainRouter.Host}: {mainRouter.Identity}, reachable: {routerServices.MainRouterReachable}, {mainRouter.ActiveConnections.Count} active connections");
foreach (var configuration in routerServices.RouterConfigurations)
{
    Console.WriteLine($"  {configuration.Name} {configuration.IpAddress}:{configuration.Port} connected: {configuration.Connected}");
}

foreach (var configuration in routerServices.RouterConfigurations)
{
    Console.WriteLine($"{configuration.Name}:");
    var info = routerServices.GetRouterInfo(configuration, (_, e) => Console.WriteLine($"    {e.Percentage}% {e.Message}"));
    if (info.Success)
    {
        Console.WriteLine($"  identity {info.Identity}, RouterOS {info.OSVersion}, SSID {info.SSID}, signal {info.SignalLevel} ({info.NetworkType})");
        Console.WriteLine($"  uptime router {info.RouterUpTime}, LTE {info.LTEUpTime}, VPN {info.VPNUpTime}; port {info.Port}, backup port used: {info.BackupPortUsed}");
    }
    else
    {
        Console.WriteLine($"  error: {info.ErrorMessage} (API not enabled: {info.ApiNotEnabledError})");
    }
}
