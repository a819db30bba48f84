/*
 * Builds an IMikrotikServices instance from a given connection configuration.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces;

public interface IMikrotikServicesFactory
{
    IMikrotikServices Build(MikrotikConnectionConfig connectionConfig);
}
