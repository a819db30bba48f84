/*
 * Internal holder for LTE readings, all kept as text: uptime, signal strength, RSSI, UICC and
 * network type.
 */
namespace Prireto.Integration.Mikrotik.Domain;

internal class RouterLTEInfo
{
    public string Uptime { get; set; } = string.Empty;
    public string SignalStrength { get; set; } = string.Empty;
    public string RSSI { get; set; } = string.Empty;
    public string UICC { get; set; } = string.Empty;
    public string NetworkType { get; set; } = string.Empty;
}
