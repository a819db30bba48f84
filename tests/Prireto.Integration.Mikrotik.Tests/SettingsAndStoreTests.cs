/*
 * Checks that connection settings and stored router configurations are built from the application
 * settings. The first test reads the same values twice, once through ConnectionInfoProvider and
 * once as the default connection info from MikrotikRouterServices, and compares both with fixed
 * expected values. The second test saves two router configurations and one filtered configuration
 * through RouterConfigurationInfoProvider, then reads them back to check the file location, the
 * order and how port and credentials are filled in.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;

namespace Prireto.Integration.Mikrotik.Tests;

public class SettingsAndStoreTests : RouterStandInTestBase
{
    [Fact]
    public void SettingsComeFromAppSettings()
    {
        ConnectionInfoSettings settings = new ConnectionInfoProvider().GetSettings();
        DefaultRouterConnectionInfo defaults = new MikrotikRouterServices(LoggerFactory).GetDefaultRouterConnectionInfo();

        Assert.Equal(("Fleet", "127.0.0.1", 8728, "chradmin", "chr-secret"), (settings.ConnectionName, settings.MainRouter, settings.MainRouterPort, settings.MainRouterUserName, settings.MainRouterPassword));
        // The client router values differ from the main router user and password above, which
        // shows that each group is read from its own keys.
        Assert.Equal((8728, "mtadmin", "mt-secret"), (settings.ClientRouterPort, settings.ClientRouterUserName, settings.ClientRouterPassword));
        Assert.Equal(new[] { 8729 }, settings.ClientRouterBackupPorts);
        // The defaults are expected to repeat the client router port, user, password and backup
        // ports, not the main router ones.
        Assert.Equal((8728, "mtadmin", "mt-secret"), (defaults.Port, defaults.UserName, defaults.Password));
        Assert.Equal(new[] { 8729 }, defaults.BackupPorts);
    }

    [Fact]
    public void StoreSavesAndReadsBackConfigurationsWithTheSettingsCredentials()
    {
        RouterConfigurationInfoProvider store = new RouterConfigurationInfoProvider();
        // The entries are saved out of name order, and bus-102 carries its own port, a user name
        // and a Connected flag, so the read-back can show what is kept and what is replaced.
        store.SaveRouterConfigurations(new List<RouterConfiguration>
        {
            new RouterConfiguration { Name = "bus-102", IpAddress = "127.0.0.3", Port = 8729, UserName = "ignored", Connected = true },
            new RouterConfiguration { Name = "bus-101", IpAddress = "127.0.0.2" }
        });
        store.SaveFilteredRouterConfigurations(new List<FilteredRouterConfiguration> { new FilteredRouterConfiguration { Name = "bus-9", Memo = "contains" } });

        IList<RouterConfiguration> configurations = store.GetRouterConfigurations();
        FilteredRouterConfiguration filter = Assert.Single(store.GetFilteredRouterConfigurations());

        Assert.True(File.Exists(Path.Combine(WorkDirectory, "Configuration", "RouterConfigurations.json")));
        // bus-101 was saved second but comes back first, so the read-back is expected in name
        // order.
        Assert.Equal(new[] { "bus-101", "bus-102" }, configurations.Select(item => item.Name));
        // bus-101 was saved with no port or credentials and is expected to get 8728, mtadmin and
        // mt-secret from the settings.
        Assert.Equal((8728, "mtadmin", "mt-secret"), (configurations[0].Port, configurations[0].UserName, configurations[0].Password));
        Assert.Equal(new[] { 8729 }, configurations[0].BackupPorts);
        // bus-102 keeps its own port 8729 and Connected flag, but its user name "ignored" is
        // expected back as mtadmin, and it gets no backup ports.
        Assert.Equal((8729, "mtadmin", true), (configurations[1].Port, configurations[1].UserName, configurations[1].Connected));
        Assert.Empty(configurations[1].BackupPorts);
        Assert.Equal(("bus-9", "contains"), (filter.Name, filter.Memo));
    }
}
