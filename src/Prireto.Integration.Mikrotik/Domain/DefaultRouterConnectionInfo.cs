/*
 * User name, password and port for a router, with backup ports in a list that can be filled but
 * not replaced.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class DefaultRouterConnectionInfo
{
    public string UserName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public int Port { get; set; }
    public IList<int> BackupPorts { get; } = new List<int>();
}
