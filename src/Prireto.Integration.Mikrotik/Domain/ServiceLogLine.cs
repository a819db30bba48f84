/*
 * One line of service output, tagged with the connection name, host and action. ToString prints
 * all four fields.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class ServiceLogLine
{
    public string Name { get; set; } = string.Empty;
    public string Host { get; set; } = string.Empty;
    public string Action { get; set; } = string.Empty;
    public string Line { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.Name)}: {this.Name}, {nameof(this.Host)}: {this.Host}, {nameof(this.Action)}: {this.Action}, {nameof(this.Line)}: {this.Line}";
    }
}
