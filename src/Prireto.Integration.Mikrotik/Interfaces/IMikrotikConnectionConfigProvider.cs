/*
 * Contract for obtaining a single Mikrotik connection configuration on demand.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces
{
    public interface IMikrotikConnectionConfigProvider
    {
        MikrotikConnectionConfig Get();
    }
}
