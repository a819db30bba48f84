/*
 * One statistics row for a router, linked to a configuration and a batch by id. Ping fields arrive
 * through UpdateFrom, and traffic arrives through Update, which reads the first wlan interface in
 * AllInterfaces. The other values are plain fields filled by the caller.
 */
using System.Linq;
using Prireto.Integration.Mikrotik.Domain.Base;
using Prireto.Integration.Mikrotik.Extensions;

namespace Prireto.Integration.Mikrotik.Domain;

public class RouterStatisticsRecord : RouterConnectionInfoBase
{
    public IList<MKInterface> AllInterfaces { get; } = new List<MKInterface>();
    public long Id { get; set; } = 0;
    public long ConfigurationId { get; set; } = 0;
    public long BatchId { get; set; } = 0;
    public DateTime RecordedAt { get; set; }
    public string NetworkType { get; set; } = string.Empty;
    public string SignalLevel { get; set; } = string.Empty;
    public string RouterUpTime { get; set; } = string.Empty;
    public string LteUpTime { get; set; } = string.Empty;
    public string VpnUpTime { get; set; } = string.Empty;
    public string UICC { get; set; } = string.Empty;
    public string OSVersion { get; set; } = string.Empty;
    public double Upload { get; set; }
    public double Download { get; set; }
    public int ActiveUserCount { get; set; }
    public bool ApiNotEnabledError { get; set; }
    public bool HasSocketException { get; set; }
    public bool BackupPortUsed { get; set; }

    public void Update()
    {
        this.DoUpdateFromInterfaces();
    }
    /// <summary>
    /// Copies every ping field except Host. Ping is derived from Success through ToPingString.
    /// </summary>
    public void UpdateFrom(PingResult pingResult)
    {
        this.IPStatus = pingResult.IPStatus;
        this.Success = pingResult.Success;
        this.ErrorMessage = pingResult.ErrorMessage;
        this.Online = pingResult.Online;
        this.Ping = pingResult.Success.ToPingString();
        this.PingRoundtripTime = pingResult.RoundtripTime;
    }
    /// <summary>
    /// Unlike RouterInfoBase, the byte counters are stored raw, with no megabyte conversion or
    /// rounding. With no wlan interface, Download and Upload keep their values.
    /// </summary>
    private void DoUpdateFromInterfaces()
    {
        MKInterface? wlan = this.AllInterfaces.FirstOrDefault(item => string.Compare(item.Type, "wlan", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (wlan != null)
        {
            // Transmitted bytes go to Download and received bytes to Upload, the same pairing
            // RouterInfoBase uses.
            this.Download = wlan.TxByte;
            this.Upload = wlan.RxByte;
        }
    }
}
