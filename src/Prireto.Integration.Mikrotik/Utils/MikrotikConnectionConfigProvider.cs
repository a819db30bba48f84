/*
 * Wraps a single MikrotikConnectionConfig and hands it out through Get. The parameterless
 * constructor marks the config with a sentinel name so that Get can reject it.
 */
using Prireto.Common.Core.Extensions;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;

namespace Prireto.Integration.Mikrotik.Utils;

public class MikrotikConnectionConfigProvider : IMikrotikConnectionConfigProvider
{
    private readonly MikrotikConnectionConfig _connectionConfig;

    public MikrotikConnectionConfigProvider()
    {
        _connectionConfig = new MikrotikConnectionConfig
        {
            Name = "DefaultConstructor"
        };
    }

    /// <summary>
    /// Fields are copied straight from the router with no fallback to configured defaults, so an
    /// unset port stays 0.
    /// </summary>
    public MikrotikConnectionConfigProvider(RouterConfiguration routerConfiguration)
    {
        _connectionConfig = new MikrotikConnectionConfig
        {
            Name = routerConfiguration.Name,
            Host = routerConfiguration.IpAddress,
            Port = routerConfiguration.Port,
            UserName = routerConfiguration.UserName,
            Password = routerConfiguration.Password
        };
        _connectionConfig.BackupPorts.Add(routerConfiguration.BackupPorts);
    }

    public MikrotikConnectionConfigProvider(MikrotikConnectionConfig connectionConfig)
    {
        _connectionConfig = connectionConfig;
    }

    public MikrotikConnectionConfig Get()
    {
        // Any config named DefaultConstructor is rejected, including one passed in through the
        // other constructors.
        if (_connectionConfig.Name == "DefaultConstructor")
        {
            throw new ArgumentException("Wrong Constructor Used for MikrotikConnectionConfigProvider");
        }

        return _connectionConfig;
    }
}
