/*
 * Supplies the ConnectionInfoSettings object through its single GetSettings method.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces;

public interface IConnectionInfoProvider
{
    ConnectionInfoSettings GetSettings();
}
