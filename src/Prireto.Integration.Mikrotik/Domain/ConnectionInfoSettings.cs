/*
 * Settings for reaching the main router and the client routers: host, ports and credentials. The
 * client routers' backup ports sit in a list that can be filled but not replaced.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class ConnectionInfoSettings
{
    public string ConnectionName { get; set; } = string.Empty;
    public string MainRouter { get; set; } = string.Empty;
    public int MainRouterPort { get; set; }
    public string MainRouterUserName { get; set; } = string.Empty;
    public string MainRouterPassword { get; set; } = string.Empty;
    public int ClientRouterPort { get; set; }
    public string ClientRouterUserName { get; set; } = string.Empty;
    public string ClientRouterPassword { get; set; } = string.Empty;
    public IList<int> ClientRouterBackupPorts { get; } = new List<int>();
}
