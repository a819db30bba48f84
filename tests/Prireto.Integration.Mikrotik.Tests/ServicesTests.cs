/*
 * Checks the services each router exposes: the full check over the active connections with
 * per-router progress, lookups by configuration and by name, which invalid services count as
 * errors, flattening into one record, and enabling or updating a service. Several tests rely on
 * the full check writing bus-102's backup port to the store, so a configuration read back
 * afterwards carries port 8729.
 */
using System.Net.NetworkInformation;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Domain.Events;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;
using Prireto.Integration.Mikrotik.Utils;

namespace Prireto.Integration.Mikrotik.Tests;

public class ServicesTests : RouterStandInTestBase
{
    /// <summary>
    /// Left uninitialized: GetAllRouterServicesInfo still returns all three routers without a prior
    /// Initialize.
    /// </summary>
    private RouterServices NewRouterServices()
    {
        return new RouterServices(new ConnectionInfoProvider(), new RouterConfigurationInfoProvider(), LoggerFactory);
    }

    [Fact]
    public void AllRouterServicesAreCheckedAndTheBackupPortSaved()
    {
        List<RouterServicesCheckEventArgs> progress = new List<RouterServicesCheckEventArgs>();

        IList<RouterServicesInfo> infos = NewRouterServices().GetAllRouterServicesInfo((_, e) => progress.Add(e));

        Assert.Equal(new[] { "bus-101", "bus-102", "bus-103" }, infos.Select(item => item.Name));
        // One progress event per router, numbered 1 to 3 of 3; ErrorCount is 0 in each event, even
        // for the third router, whose info has errors.
        Assert.Equal(new[] { (1, 3, 0), (2, 3, 0), (3, 3, 0) }, progress.Select(item => (item.Current, item.Total, item.ErrorCount)));
        Assert.Equal(("HE408A1B2C3", "7.16.1", 6), (infos[0].SerialNumber, infos[0].CurrentFirmware, infos[0].Services.Count));
        Assert.False(infos[0].HasErrors());
        // Reaching bus-102 through the backup port is not in itself an error.
        Assert.True(infos[1].BackupPortUsed && !infos[1].HasErrors());
        Assert.Equal(8729, new RouterConfigurationInfoProvider().GetRouterConfigurations().Single(item => item.Name == "bus-102").Port);
        Assert.True(infos[2].HasErrors());
        Assert.True(infos[2].ApiNotEnabledError);
    }

    [Fact]
    public void ContainsFilterLeavesRoutersOutOfTheCheck()
    {
        new RouterConfigurationInfoProvider().SaveFilteredRouterConfigurations(new List<FilteredRouterConfiguration> { new FilteredRouterConfiguration { Name = "103", Memo = "contains" }, new FilteredRouterConfiguration { IpAddress = "0.0.3", Memo = "contains" } });

        IList<RouterServicesInfo> infos = NewRouterServices().GetAllRouterServicesInfo((_, _) => { });

        Assert.Equal("bus-101", Assert.Single(infos).Name);
    }

    [Fact]
    public void RouterServiceInfoByConfigurationAndByName()
    {
        RouterServices routerServices = InitializedRouterServices();

        RouterServicesInfo byConfiguration = routerServices.GetRouterServiceInfo(Router(routerServices, "bus-101"));
        // Name lookup ignores case, so BUS-102 finds bus-102.
        RouterServicesInfo byName = routerServices.GetRouterServiceInfo("BUS-102");
        RouterServicesInfo unknown = routerServices.GetRouterServiceInfo("bus-999");

        Assert.Equal(("bus-101", 6), (byConfiguration.Name, byConfiguration.Services.Count));
        Assert.Equal((8729, true), (byName.Port, byName.BackupPortUsed));
        // An unknown name gives an info carrying an error message instead of throwing.
        Assert.Equal("Router [bus-999] not found in list of active connections", unknown.ErrorMessage);
    }

    [Fact]
    public void InvalidApiOrSshServiceIsAnError()
    {
        RouterServicesInfo invalidApi = new RouterServicesInfo();
        invalidApi.Services.Add(new MKService { Name = "api", Invalid = true });
        RouterServicesInfo invalidSsh = new RouterServicesInfo();
        invalidSsh.Services.Add(new MKService { Name = "ssh", Invalid = true });
        RouterServicesInfo invalidFtp = new RouterServicesInfo();
        invalidFtp.Services.Add(new MKService { Name = "ftp", Invalid = true });

        // An invalid api or ssh service is an error, while an invalid ftp service is not.
        Assert.True(invalidApi.HasErrors());
        Assert.True(invalidSsh.HasErrors());
        Assert.False(invalidFtp.HasErrors());
    }

    [Fact]
    public void FlatRecordHasOneColumnSetPerService()
    {
        RouterServicesInfo info = InitializedRouterServices().GetRouterServiceInfo("bus-102");

        // Each service gets its own name, port and disabled columns in the flat record.
        MKRouterServicesInfoFlatRecord record = info.ToFlatRecord();

        Assert.Equal(("bus-102", "HE408D4E5F6", true, true), (record.Name, record.SerialNumber, record.ApiEnabled, record.SshEnabled));
        Assert.Equal(("api", 8729, false), (record.ApiServiceName, record.ApiServicePort, record.ApiServiceDisabled));
        Assert.Equal(("api-ssl", 8730, true), (record.ApiSslServiceName, record.ApiSslServicePort, record.ApiSslServiceDisabled));
        Assert.Equal(("ftp", 21, true), (record.FtpServiceName, record.FtpServicePort, record.FtpServiceDisabled));
        Assert.Equal(("ssh", 22), (record.SshServiceName, record.SshServicePort));
        Assert.Equal(("telnet", 23), (record.TelNetServiceName, record.TelNetServicePort));
        Assert.Equal(("winbox", 8291), (record.WinboxServiceName, record.WinboxServicePort));
    }

    [Fact]
    public void EnableServiceEnablesADisabledService()
    {
        RouterServices routerServices = InitializedRouterServices();
        // Run first so that bus-102's backup port is saved, and the configuration read from the
        // store next carries 8729.
        routerServices.GetAllRouterServicesInfo((_, _) => { });
        RouterConfiguration bus102 = new RouterConfigurationInfoProvider().GetRouterConfigurations().Single(item => item.Name == "bus-102");

        MKServiceEnableResponse enabled = routerServices.EnableService(bus102, "ftp");
        MKServiceEnableResponse missing = routerServices.EnableService(bus102, "gopher");
        RouterConfiguration wrongPassword = new RouterConfiguration { Name = "bus-102", IpAddress = bus102.IpAddress, Port = bus102.Port, UserName = bus102.UserName, Password = "wrong" };
        // Same address and port but a wrong password, so the call fails at the login.
        MKServiceEnableResponse refused = routerServices.EnableService(wrongPassword, "ftp");

        Assert.True(enabled.Success);
        Assert.False(missing.Success);
        Assert.NotEmpty(missing.ErrorMessage);
        Assert.False(refused.Success);
        // each failed call has let go of its connection
        Assert.DoesNotContain(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(), item => item.State == TcpState.Established && item.RemoteEndPoint.Port == 8729);

        // Read back: ftp is now enabled, and of the other services only telnet is still disabled,
        // with api-ssl left out of the comparison.
        IList<MKService> services = routerServices.GetRouterServiceInfo(bus102).Services;
        Assert.False(services.Single(item => item.Name == "ftp").Disabled);
        Assert.Equal(new[] { "telnet" }, services.Where(item => item.Disabled && item.Name != "api-ssl").Select(item => item.Name));
    }

    [Fact]
    public void UpdateServiceChangesPortAndDisabledFlag()
    {
        RouterConfiguration bus101 = InitializedRouterServices().RouterConfigurations.Single(item => item.Name == "bus-101");
        // MikrotikServices works on a single router, whose connection settings come from a
        // MikrotikConnectionConfigProvider wrapping the configuration.
        MikrotikServices services = new MikrotikServices(new MikrotikConnectionConfigProvider(bus101), LoggerFactory);

        // UpdateService writes the given port and disabled flag for the named service, and both
        // are then read back from a fresh services list.
        services.UpdateService(new MKService { Name = "telnet", Port = 2323, Disabled = false, TlsVersion = "any", Certificate = "none" });

        MKService telnet = services.GetRouterServicesInfo().Services.Single(item => item.Name == "telnet");
        Assert.Equal((2323, false), (telnet.Port, telnet.Disabled));
    }
}
