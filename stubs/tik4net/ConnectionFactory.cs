// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
using tik4net.Api;

namespace tik4net;

public static class ConnectionFactory
{
    public static ITikConnection CreateConnection(TikConnectionType connectionType)
    {
        return connectionType switch
        {
            TikConnectionType.Api => new ApiConnection(),
            _ => throw new NotSupportedException($"Connection type {connectionType} is not supported.")
        };
    }
}
