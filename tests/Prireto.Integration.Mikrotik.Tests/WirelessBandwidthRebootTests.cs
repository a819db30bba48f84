/*
 * Exercises write operations on router bus-101: renaming the wireless network, changing WPA keys,
 * setting a rate limit on hotspot user profiles and rebooting. Each test changes the router
 * through RouterServices and reads the result back through MikrotikRouterServices, which keeps the
 * check apart from the call being tested. The same updates sent to the main router are expected to
 * return false. The reboot tests sleep first so the router's uptime is long enough for the later
 * uptime comparisons to mean something.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Extensions;
using Prireto.Integration.Mikrotik.Services;
using Prireto.Integration.Mikrotik.Utils;
using tik4net;

namespace Prireto.Integration.Mikrotik.Tests;

public class WirelessBandwidthRebootTests : RouterStandInTestBase
{
    private readonly MikrotikRouterServices _routerServices;
    private readonly RouterServices _services;
    private readonly RouterConfiguration _bus101;

    public WirelessBandwidthRebootTests()
    {
        _routerServices = new MikrotikRouterServices(LoggerFactory);
        // InitializedRouterServices and Router come from the base class, and bus-101 is picked out
        // of the services by name.
        _services = InitializedRouterServices();
        _bus101 = Router(_services, "bus-101");
    }

    [Fact]
    public void WirelessNameAndKeysAreChanged()
    {
        // Only SSID is given, and the read-back expects only the first wireless network to be
        // renamed while the Staff network keeps its name.
        Assert.True(_services.UpdateWirelessNetworkSettings(_bus101, new WirelessNetworkUpdateSettings { SSID = "Bus-101 Guests" }));
        Assert.True(_services.UpdateWPAKeySettings(_bus101, new WPAKeysUpdateSettings { WPAKey = "wpa-new-key", WPA2Key = "wpa2-new-key" }));

        Assert.Equal(new[] { "Bus-101 Guests", "Bus-101 Staff" }, _routerServices.GetInterfaceWireless(_bus101).WirelessNetworks.Select(item => item.Ssid));
        // The new keys are looked for on the security profile named staff.
        MKWirelessSecurityProfile staff = _routerServices.GetWirelessSecurityProfiles(_bus101).WirelessSecurityProfiles.Single(item => item.Name == "staff");
        Assert.Equal(("wpa-new-key", "wpa2-new-key"), (staff.WpaPreSharedKey, staff.Wpa2PreSharedKey));
        Assert.False(_services.UpdateWirelessNetworkSettings(MainRouter(), new WirelessNetworkUpdateSettings { SSID = "none" }));
        Assert.False(_services.UpdateWPAKeySettings(MainRouter(), new WPAKeysUpdateSettings { WPAKey = "x", WPA2Key = "y" }));
    }

    [Fact]
    public void BandwidthIsSetOnEveryHotspotUserProfile()
    {
        // A RateLimit of "3M/6M" is expected on both hotspot user profiles.
        Assert.True(_services.UpdateBandwidthSettings(_bus101, new BandwidthUpdateSettings { RateLimit = "3M/6M" }));

        IList<MKHotspotUserProfile> profiles = _routerServices.GetHotspotUserProfiles(_bus101).HotspotUserProfiles;
        Assert.Equal(new[] { "3M/6M", "3M/6M" }, profiles.Select(item => item.RateLimit));
        // GetBandwidthSettings splits "3M/6M" at the slash, giving an upload rate of 3M and a
        // download rate of 6M.
        Assert.Equal(("3M", "6M"), (profiles[0].GetBandwidthSettings().UploadRate, profiles[0].GetBandwidthSettings().DownloadRate));
        Assert.False(_services.UpdateBandwidthSettings(MainRouter(), new BandwidthUpdateSettings { RateLimit = "3M/6M" }));
    }

    [Fact]
    public void RebootDropsTheConnectionAndRestartsTheUptime()
    {
        // Waiting 2.1 seconds makes the uptime before the reboot at least 2 seconds, which the
        // assertion below checks, so a smaller uptime after the reboot shows a restart.
        Thread.Sleep(2100);
        // The connection is opened before the reboot so the test can show that the reboot drops
        // it.
        ITikConnection connection = new MikrotikServices(new MikrotikConnectionConfigProvider(_bus101), LoggerFactory).GetConnection();
        TimeSpan before = _routerServices.GetRouterVersionAndUicc(_bus101).SystemResource.RouterUptime;

        MKRouterRebootResponse response = _services.RebootRouter(_bus101);

        Assert.True(response.Success);
        Assert.ThrowsAny<Exception>(() => connection.CreateCommand("/system/identity/print").ExecuteScalar());
        Assert.True(before >= TimeSpan.FromSeconds(2));
        Assert.True(_routerServices.GetRouterVersionAndUicc(_bus101).SystemResource.RouterUptime < before);
    }

    [Fact]
    public void RebootWithAWrongPasswordFailsAndTheRouterKeepsRunning()
    {
        Thread.Sleep(1100);
        // Address, port and user are copied from bus-101 and only the password is wrong.
        RouterConfiguration wrongPassword = new RouterConfiguration { Name = "bus-101", IpAddress = _bus101.IpAddress, Port = _bus101.Port, UserName = _bus101.UserName, Password = "wrong" };

        // A wrong password is expected to throw, not to come back as an unsuccessful response.
        Assert.ThrowsAny<Exception>(() => _services.RebootRouter(wrongPassword));
        // After the 1.1-second wait, an uptime of at least one second shows the router was not
        // restarted.
        Assert.True(_routerServices.GetRouterVersionAndUicc(_bus101).SystemResource.RouterUptime >= TimeSpan.FromSeconds(1));
    }
}
