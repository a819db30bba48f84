/*
 * Plain record of one connection, with address, name, service and uptime all kept as text.
 * ToString prints every field for logging.
 */
namespace Prireto.Integration.Mikrotik.Aws;

public class AwsConnectionInfo
{
    public string Address { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Service { get; set; } = string.Empty;
    public string Uptime { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.Name)}: {this.Name}, {nameof(this.Address)}: {this.Address}, {nameof(this.Service)}: {this.Service}, {nameof(this.Uptime)}: {this.Uptime}";
    }
}
