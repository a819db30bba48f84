/*
 * Names one wireless network by id and carries the SSID and the BasicRatesAG and BasicRatesB rate
 * strings to set on it. Every value is text, and ToString prints all four.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class WirelessNetworkUpdateSettings
{
    public string NetworkId { get; set; } = string.Empty;
    public string SSID { get; set; } = string.Empty;
    public string BasicRatesAG { get; set; } = string.Empty;
    public string BasicRatesB { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.NetworkId)}: {this.NetworkId}, {nameof(this.SSID)}: {this.SSID}, {nameof(this.BasicRatesAG)}: {this.BasicRatesAG}, {nameof(this.BasicRatesB)}: {this.BasicRatesB}";
    }
}
