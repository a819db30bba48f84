/*
 * Passes the connection info settings from MikrotikSettingsHelper through the
 * IConnectionInfoProvider interface, without caching or checking them.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;

namespace Prireto.Integration.Mikrotik.Providers;

public class ConnectionInfoProvider : IConnectionInfoProvider
{
    public ConnectionInfoSettings GetSettings()
    {
        return MikrotikSettingsHelper.GetConnectionInfoSettings();
    }
}
