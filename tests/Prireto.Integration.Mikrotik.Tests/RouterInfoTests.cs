using Prireto.Common.Core.EventArgs;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Domain.Events;
using Prireto.Integration.Mikrotik.Interfaces;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;

namespace Prireto.Integration.Mikrotik.Tests;

public class RouterInfoTests : RouterStandInTestBase
{
    /// <summary>
    /// Collects the configuration carried by each update event, so a test can check how many were
    /// published and which instance they carried.
    /// </summary>
    private class UpdateObserver : IObserver<RouterConfigurationUpdateEvent>
    {
        public List<RouterConfiguration> Updates { get; } = new List<RouterConfiguration>();
        public void OnNext(RouterConfigurationUpdateEvent value) => Updates.Add(value.Configuration);
        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    [Fact]
    public void GetRouterInfoReadsTheWholeRouterAndUpdatesItsConfiguration()
    {
        RouterServices routerServices = InitializedRouterServices();
        // The observer is subscribed before the read so the update published at its end is caught.
        UpdateObserver observer = new UpdateObserver();
        using IDisposable subscription = routerServices.Subscribe(observer);
        List<ProgressEventArgs> progress = new List<ProgressEventArgs>();

        RouterInfo info = routerServices.GetRouterInfo(Router(routerServices, "bus-101"), (_, e) => progress.Add(e));

        Assert.True(info.Success);
        Assert.Equal(("bus-101", "HE408A1B2C3", "7.16.1", "7.16.1 (stable)"), (info.Identity, info.SerialNo, info.FirmwareVersion, info.OSVersion));
        Assert.Equal(("5h14m20s", "5h12m3s", "8931440400012345101"), (info.LTEUpTime, info.VPNUpTime, info.UICC));
        Assert.Equal(("-67 dBm", "4G"), (info.SignalLevel, info.NetworkType));
        Assert.Equal(("Bus-101 Free WiFi", "Bus-101 Staff"), (info.SSID, info.HiddenSSID));
        Assert.Equal(new[] { "default", "hotspot", "staff" }, info.WirelessSecurityProfiles.Select(item => item.Name));
        Assert.Equal((5, 5, 2, 4), (info.AllInterfaces.Count, info.AllUsers.Count, info.HotspotUserProfiles.Count, info.Logs.Count));
        Assert.Contains(info.Files, item => item.FileName == "flash/hotspot/login.html" && item.CreateDate != null);
        Assert.Equal(6, info.Services.Count);
        Assert.True(info.SftpEnabled);
        Assert.Equal((50.0, 10.0), (info.Download, info.Upload));
        // Progress reports end at 100 percent once the read completes.
        Assert.Equal(100, progress.Last().Percentage);
        RouterConfiguration stored = Router(routerServices, "bus-101");
        Assert.True(stored.ApiEnabled && stored.SftpEnabled);
        // Exactly one update event is published, carrying the very object routerServices holds, so
        // the read updated that configuration in place.
        Assert.Same(stored, Assert.Single(observer.Updates));
        // A new provider reads from the store in the working directory, which shows the flags were
        // written out and not only set in memory.
        RouterConfiguration saved = new RouterConfigurationInfoProvider().GetRouterConfigurations().Single(item => item.Name == "bus-101");
        Assert.True(saved.ApiEnabled && saved.SftpEnabled);
    }

    [Fact]
    public void BackupPortIsUsedAndSavedAndAnApiDisabledRouterFails()
    {
        RouterServices routerServices = InitializedRouterServices();

        // bus-102 is read through the backup port, 8729, which is then saved as its port.
        RouterInfo backup = routerServices.GetRouterInfo(Router(routerServices, "bus-102"), (_, _) => { });
        // bus-103's read fails and is flagged as ApiNotEnabledError.
        RouterInfo disabled = routerServices.GetRouterInfo(Router(routerServices, "bus-103"), (_, _) => { });

        Assert.True(backup.Success && backup.BackupPortUsed);
        Assert.Equal(8729, backup.Port);
        Assert.Equal(("-73 dBm", "4G"), (backup.SignalLevel, backup.NetworkType));
        Assert.Equal(8729, new RouterConfigurationInfoProvider().GetRouterConfigurations().Single(item => item.Name == "bus-102").Port);
        Assert.False(disabled.Success);
        Assert.True(disabled.ApiNotEnabledError);
        _server.Routers.Single(item => item.Name == "bus-101").Menus.Remove("/log");
        RouterInfo noLogs = routerServices.GetRouterInfo(Router(routerServices, "bus-101"), (_, _) => { });
        Assert.Equal((false, "no such command prefix"), (noLogs.Success, noLogs.ErrorMessage));
    }

    [Fact]
    public void MikrotikRouterServicesFillsUserPasswordAndPortFromTheSettings()
    {
        MikrotikRouterServices services = new MikrotikRouterServices(LoggerFactory);

        RouterConfiguration bus102 = new RouterConfiguration { Name = "bus-102", IpAddress = "127.0.0.3" };
        // Only name and address are given, and user, password and ports come from the settings;
        // the backup port is found without being added to this object's BackupPorts.
        RouterInfo info = services.GetRouterInfo(bus102);

        Assert.True(info.Success && info.BackupPortUsed);
        Assert.Equal("bus-102", info.Identity);
        Assert.Empty(bus102.BackupPorts);
    }

    [Fact]
    public void PartialReadsReturnTheirPartOfTheRouter()
    {
        MikrotikRouterServices services = new MikrotikRouterServices(LoggerFactory);
        RouterConfiguration bus101 = new RouterConfiguration { Name = "bus-101", IpAddress = "127.0.0.2" };

        // Each partial read returns a RouterInfo with only its own part filled, so the version
        // read leaves WirelessNetworks empty.
        RouterInfo version = services.GetRouterVersionAndUicc(bus101);
        RouterInfo wireless = services.GetInterfaceWireless(bus101);
        RouterInfo profiles = services.GetWirelessSecurityProfiles(bus101);
        RouterInfo hotspot = services.GetHotspotUserProfiles(bus101);

        Assert.Equal(("7.16.1 (stable)", "8931440400012345101"), (version.OSVersion, version.UICC));
        Assert.Empty(version.WirelessNetworks);
        Assert.Equal(new[] { ("Bus-101 Free WiFi", false), ("Bus-101 Staff", true) }, wireless.WirelessNetworks.Select(item => (item.Ssid, item.HideSsid)));
        MKWirelessSecurityProfile staff = profiles.WirelessSecurityProfiles.Single(item => item.Name == "staff");
        Assert.Equal("staff-101-key", staff.Wpa2PreSharedKey);
        // ToString of a security profile leaves the pre-shared key out.
        Assert.DoesNotContain("staff-101-key", staff.ToString());
        Assert.Equal(new[] { "2M/4M", "1M/2M" }, hotspot.HotspotUserProfiles.Select(item => item.RateLimit));
    }

    [Fact]
    public void StatisticsCountActiveUsersAndUseTheBackupPort()
    {
        MikrotikRouterServices services = new MikrotikRouterServices(LoggerFactory);

        // The configuration's Id and the batch id 42 are copied into the record as ConfigurationId
        // and BatchId.
        RouterStatisticsRecord bus101 = services.GetRouterStatistics(new RouterConfiguration { Id = 7, Name = "bus-101", IpAddress = "127.0.0.2" }, 42);
        RouterStatisticsRecord bus102 = services.GetRouterStatistics(new RouterConfiguration { Id = 8, Name = "bus-102", IpAddress = "127.0.0.3" }, 42);

        Assert.True(bus101.Success);
        Assert.Equal((42L, 7L, "bus-101"), (bus101.BatchId, bus101.ConfigurationId, bus101.Identity));
        Assert.Equal(("5h14m20s", "5h12m3s", "8931440400012345101"), (bus101.LteUpTime, bus101.VpnUpTime, bus101.UICC));
        Assert.Equal(("-67 dBm", "4G", "7.16.1 (stable)"), (bus101.SignalLevel, bus101.NetworkType, bus101.OSVersion));
        // Router uptime is formatted as days, then hh:mm:ss, and here it is expected to be under
        // one minute.
        Assert.StartsWith("0d 00:00:", bus101.RouterUpTime);
        Assert.Equal(3, bus101.ActiveUserCount);
        // The rates that GetRouterInfo gives for bus-101 as 10 and 50 come back multiplied by
        // 1,048,576: 10 × 1,048,576 = 10,485,760 and 50 × 1,048,576 = 52,428,800.
        Assert.Equal((10485760.0, 52428800.0), (bus101.Upload, bus101.Download));
        Assert.True(bus102.Success && bus102.BackupPortUsed);
        Assert.Equal(("-73 dBm", 1), (bus102.SignalLevel, bus102.ActiveUserCount));
        _server.Routers.Single(item => item.Name == "bus-102").Menus["/interface/lte/at-chat"][0]["output"] = "+CSQ: 99,99";
        Assert.Equal("", services.GetRouterStatistics(new RouterConfiguration { Name = "bus-102", IpAddress = "127.0.0.3" }, 42).SignalLevel);
    }

    [Fact]
    public void ServiceLogHoldsTheApiWordsWrittenAndRead()
    {
        RouterConfiguration main = MainRouter();
        IMikrotikServices services = new MikrotikServicesFactory(LoggerFactory).Build(new MikrotikConnectionConfig { Name = "CHR", Host = main.IpAddress, Port = main.Port, UserName = main.UserName, Password = main.Password });

        services.GetMainRouterConnectionInfo();
        IList<ServiceLogLine> lines = services.GetServiceLogs();

        // Written words such as /login carry the name and host of the config the service was built
        // from.
        Assert.Contains(lines, line => line is { Action: "Write", Line: "/login", Name: "CHR", Host: "127.0.0.1" });
        Assert.Contains(lines, line => line is { Action: "Write", Line: "/ppp/active/print" });
        // Read lines include the reply words, such as an attribute of one connection and the
        // closing !done.
        Assert.Contains(lines, line => line is { Action: "Read", Line: "=name=bus-102" });
        Assert.Contains(lines, line => line is { Action: "Read", Line: "!done" });
    }
}
