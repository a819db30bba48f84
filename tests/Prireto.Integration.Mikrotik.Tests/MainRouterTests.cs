/*
 * Covers how router configurations come from the main router: Initialize reads its active
 * connections and builds one connected configuration for each of them. Stored configurations are
 * matched against those connections and filtered. The main router's connection is read and tested
 * both directly and through a service built from a MikrotikConnectionConfig.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Extensions;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;

namespace Prireto.Integration.Mikrotik.Tests;

public class MainRouterTests : RouterStandInTestBase
{
    private readonly RouterConfigurationInfoProvider _store = new RouterConfigurationInfoProvider();

    [Fact]
    public void InitializeMakesAConnectedConfigurationOfEachActiveConnection()
    {
        RouterServices routerServices = new RouterServices(new ConnectionInfoProvider(), _store, LoggerFactory);

        routerServices.Initialize();

        Assert.True(routerServices.MainRouterReachable);
        Assert.Equal("CHR-Main", routerServices.ActiveConnectionInfo.Identity);
        Assert.Equal(new[] { "bus-101", "bus-102", "bus-103" }, routerServices.ActiveConnectionInfo.ActiveConnections.Select(item => item.Name));
        // The secrets list holds four entries while only three connections are active, so it is
        // not limited to the active ones.
        Assert.Equal(4, routerServices.ActiveConnectionInfo.Secrets.Count);
        // Each configuration's IP address is taken from its active connection.
        Assert.Equal(new[] { ("bus-101", "127.0.0.2"), ("bus-102", "127.0.0.3"), ("bus-103", "127.0.0.4") }, routerServices.RouterConfigurations.Select(item => (item.Name, item.IpAddress)));
        Assert.All(routerServices.RouterConfigurations, item => Assert.True(item.Connected));
    }

    [Fact]
    public void StoredConfigurationsAreRenamedDisconnectedAndFiltered()
    {
        _store.SaveRouterConfigurations(new List<RouterConfiguration>
        {
            new RouterConfiguration { Name = "old-name-101", IpAddress = "127.0.0.2", Connected = false },
            new RouterConfiguration { Name = "bus-099", IpAddress = "127.0.0.9", Connected = true }
        });
        _store.SaveFilteredRouterConfigurations(new List<FilteredRouterConfiguration> { new FilteredRouterConfiguration { Name = "bus-102" }, new FilteredRouterConfiguration { IpAddress = "127.0.0.4" } });
        RouterServices routerServices = new RouterServices(new ConnectionInfoProvider(), _store, LoggerFactory);

        routerServices.Initialize();

        Assert.Equal(new[] { ("bus-099", false), ("bus-101", true) }, routerServices.RouterConfigurations.Select(item => (item.Name, item.Connected)));

        _store.SaveFilteredRouterConfigurations(new List<FilteredRouterConfiguration>());
        // With the filter list emptied, Refresh brings the two filtered routers back, and the list
        // stays ordered by name.
        routerServices.Refresh();

        Assert.Equal(new[] { "bus-099", "bus-101", "bus-102", "bus-103" }, routerServices.RouterConfigurations.Select(item => item.Name));
        List<RouterConfiguration> disconnected = new List<RouterConfiguration> { new RouterConfiguration { Name = "bus-101", IpAddress = "127.0.0.2", Connected = false } };
        // A stored entry marked disconnected, matched by an active connection of the same name,
        // makes UpdateFromActiveConnections return true.
        Assert.True(disconnected.UpdateFromActiveConnections(routerServices.ActiveConnectionInfo.ActiveConnections.Where(item => item.Name == "bus-101").ToList()));
    }

    [Fact]
    public async Task MainRouterConnectionIsReadAndTested()
    {
        MikrotikMainRouterServices mainRouterServices = new MikrotikMainRouterServices(LoggerFactory);
        MikrotikConnectionConfig config = new MikrotikConnectionConfig { Name = "CHR", Host = MainRouter().IpAddress, Port = MainRouter().Port, UserName = MainRouter().UserName, Password = MainRouter().Password };

        MainRouterConnectionInfo info = mainRouterServices.GetMainRouterConnectionInfo();
        MainRouterConnectionTestResult test = mainRouterServices.TestMainRouterConnection();
        MainRouterConnectionTestResult asyncTest = await new MikrotikServicesFactory(LoggerFactory).Build(config).TestMainRouterConnectionAsync();
        config.Password = "wrong";
        // Only the password differs from the working config, so the failure comes from the login,
        // and the router's own message is passed through as ErrorMessage.
        MainRouterConnectionTestResult wrongPassword = await new MikrotikServicesFactory(LoggerFactory).Build(config).TestMainRouterConnectionAsync();

        Assert.Equal(("CHR-Main", 3), (info.Identity, info.ActiveConnections.Count));
        Assert.Equal(("CHR-Main", true), (test.Identity, test.Success));
        Assert.Equal(("CHR-Main", true), (asyncTest.Identity, asyncTest.Success));
        Assert.False(wrongPassword.Success);
        Assert.Equal("invalid user name or password (6)", wrongPassword.ErrorMessage);
    }
}
