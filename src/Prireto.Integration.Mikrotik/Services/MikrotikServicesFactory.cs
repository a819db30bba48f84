/*
 * Creates Mikrotik service objects for a given connection config. Each Build call wraps the config
 * in a new MikrotikConnectionConfigProvider and returns a new MikrotikServices. Only the logger
 * factory is kept between calls.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;
using Prireto.Integration.Mikrotik.Utils;
using Microsoft.Extensions.Logging;

namespace Prireto.Integration.Mikrotik.Services;

public class MikrotikServicesFactory : IMikrotikServicesFactory
{
    private readonly ILoggerFactory _loggerFactory;

    public MikrotikServicesFactory(ILoggerFactory loggerFactory)
    {
        _loggerFactory = loggerFactory;
    }

    public IMikrotikServices Build(MikrotikConnectionConfig connectionConfig)
    {
        var connectionConfigProvider = new MikrotikConnectionConfigProvider(connectionConfig);

        return new MikrotikServices(connectionConfigProvider, _loggerFactory);
    }
}
