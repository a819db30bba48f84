/*
 * Reads the AWS CHR connection settings, turns them into a Mikrotik connection config and checks
 * the virtual router info returned through the services factory. A second test rewrites
 * appsettings.json with an invalid port to make the settings provider throw, then puts the file
 * back.
 */
using Prireto.Common.Core.Exceptions;
using Microsoft.Extensions.Logging;
using Prireto.Integration.Mikrotik.Aws;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Providers;
using Prireto.Integration.Mikrotik.Services;

namespace Prireto.Integration.Mikrotik.Tests;

public class VirtualRouterTests : RouterStandInTestBase
{
    // reads appsettings.json on every Get, where the provider keeps its first read
    private class RereadingSettingsProvider : AwsChrConnectionSettingsProvider
    {
        public RereadingSettingsProvider(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
        }

        /// <summary>
        /// Returning false makes each Get read the file again instead of returning what an earlier
        /// read produced.
        /// </summary>
        protected override bool GetSettingsRetrieved() => false;
    }

    [Fact]
    public void VirtualRouterInfoIsReadWithTheAwsSettings()
    {
        AwsChrConnectionSettings settings = new AwsChrConnectionSettingsProvider(LoggerFactory).Get();

        // The settings are converted with ToMikrotikConnectionConfig and handed to the factory's
        // Build, and the result is what answers GetVirtualRouterInfo.
        VirtualRouterInfo info = new MikrotikServicesFactory(LoggerFactory).Build(settings.ToMikrotikConnectionConfig()).GetVirtualRouterInfo();

        Assert.True(info.Success);
        Assert.Equal(("CHR-Main", "7.16.1 (stable)"), (info.Identity, info.OSVersion));
        Assert.False(info.Routerboard.Routerboard);
        // The expected counts are six services and four interfaces.
        Assert.Equal((6, 4), (info.Services.Count, info.AllInterfaces.Count));
        Assert.Equal(new[] { "bus-101", "bus-102", "bus-103" }, info.Connections.Select(item => item.Name));
        Assert.Equal(4, info.Secrets.Count);
    }

    [Fact]
    public void InvalidAwsSettingsThrow()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
        string original = File.ReadAllText(file);
        try
        {
            // Replace changes every occurrence of the exact text "Port": 8728, to port 0, so each
            // section written that way becomes invalid.
            File.WriteAllText(file, original.Replace("\"Port\": 8728,", "\"Port\": 0,"));

            Assert.Throws<CoreConfigurationException>(() => new RereadingSettingsProvider(LoggerFactory).Get());
        }
        finally
        {
            // The finally block puts the original text back even when the assertion fails, and the
            // Get after it reads the restored file, so the last read made is of valid settings.
            File.WriteAllText(file, original);
            new RereadingSettingsProvider(LoggerFactory).Get();
        }
    }
}
