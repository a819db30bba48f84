/*
 * Holds what is needed to reach one router: a name, host, main port, user name, password and a
 * list of backup ports.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MikrotikConnectionConfig
{
    public string Name { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public int Port { get; set; }
    public string UserName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public IList<int> BackupPorts { get; set; } = new List<int>();

    // a copy with a BackupPorts list of its own
    public MikrotikConnectionConfig Clone()
    {
        // The strings are immutable, so sharing them is harmless; only the port list gets a new
        // List, because adding a port to a shared list would change both configurations.
        return new MikrotikConnectionConfig
        {
            Name = this.Name,
            Host = this.Host,
            Port = this.Port,
            UserName = this.UserName,
            Password = this.Password,
            BackupPorts = new List<int>(this.BackupPorts)
        };
    }
}
