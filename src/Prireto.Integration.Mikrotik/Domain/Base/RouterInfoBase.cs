/*
 * Gathers what was read from a router (interfaces, hotspot users, wireless networks, routerboard
 * and system resource data) and derives display values from it. Several read-only properties pass
 * straight through to Routerboard, SystemResource or DataUsage, so assigning new objects there
 * changes what they return. Update must run after the lists are filled. It sets SSID and
 * HiddenSSID from WirelessNetworks and sets DataUsage from the first wlan interface.
 */
using System.Collections.Generic;
using System.Linq;
using Prireto.Common.Core.Extensions;

namespace Prireto.Integration.Mikrotik.Domain.Base;

public class RouterInfoBase: RouterConnectionInfoBase
{
    public IList<MKInterface> AllInterfaces { get; } = new List<MKInterface>();
    public IList<MKHotspotUser> AllUsers { get; } = new List<MKHotspotUser>();
    public IList<MKInterfaceWireless> WirelessNetworks { get; } = new List<MKInterfaceWireless>();
    public string FirmwareVersion
    {
        get
        {
            return this.Routerboard.CurrentFirmware;
        }
    }
    public string OSVersion
    {
        get
        {
            return this.SystemResource.Version;
        }
    }
    public string SerialNo
    {
        get
        {
            return this.Routerboard.SerialNumber;
        }
    }
    public string RouterUpTime
    {
        get
        {
            return this.SystemResource.RouterUptime.ToReadableString();
        }
    }
    /// <summary>
    /// Counts every entry in AllUsers, whatever state those users are in.
    /// </summary>
    public int ActiveUserCount
    {
        get
        {
            return this.AllUsers.Count;
        }
    }
    public string SSID { get; set; } = string.Empty;
    public string HiddenSSID { get; set; } = string.Empty;
    public string NetworkType { get; set; } = string.Empty;
    public string SignalLevel { get; set; } = string.Empty;
    public string LTEUpTime { get; set; } = string.Empty;
    public string VPNUpTime { get; set; } = string.Empty;
    public string UICC { get; set; } = string.Empty;
    public RouterDataUsage DataUsage { get; set; } = new RouterDataUsage();
    public MKSystemRouterboard Routerboard { get; set; } = new MKSystemRouterboard();
    public MKSystemResource SystemResource { get; set; } = new MKSystemResource();
    public double Upload
    {
        get
        {
            return this.DataUsage.Upload;
        }
    }
    public double Download
    {
        get
        {
            return this.DataUsage.Download;
        }
    }
    public double TotalPerPeriod
    {
        get
        {
            return this.DataUsage.TotalPerPeriod;
        }
    }

    /// <summary>
    /// The two steps write separate fields, so their order does not change the result. The method
    /// is virtual, so derived types may extend it.
    /// </summary>
    public virtual void Update()
    {
        this.DoUpdateFromInterfaceWireless();
        this.DoUpdateFromInterfaces();
    }
    private void DoUpdateFromInterfaces()
    {
        // Type is matched ignoring case, and only the first wlan interface is used. With none,
        // DataUsage keeps its earlier values.
        MKInterface? wlan = this.AllInterfaces.FirstOrDefault(item => string.Compare(item.Type, "wlan", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (wlan != null)
        {
            double transmitted = wlan.TxByte.BytesToMegabytes();
            double received = wlan.RxByte.BytesToMegabytes();
            // Rounds to three decimals: for example, 12.34567 becomes 12.346.
            transmitted = Math.Round(transmitted, 3);
            received = Math.Round(received, 3);
            // Transmitted bytes become Download and received bytes become Upload.
            this.DataUsage.Download = transmitted;
            this.DataUsage.Upload = received;
        }
    }
    private void DoUpdateFromInterfaceWireless()
    {
        // With no wireless networks, SSID and HiddenSSID keep whatever values they already had.
        if (this.WirelessNetworks.Count > 0)
        {
            // A single network becomes the SSID whatever its hide flag, and HiddenSSID is cleared.
            if (this.WirelessNetworks.Count == 1)
            {
                this.SSID = this.WirelessNetworks[0].Ssid;
                this.HiddenSSID = string.Empty;
            }
            else
            {
                // With several networks, the first visible one sets SSID and the first hidden one
                // sets HiddenSSID. If either kind is missing, that property keeps its earlier
                // value. For example, two hidden networks leave SSID unchanged and put the first
                // one's name in HiddenSSID.
                MKInterfaceWireless? visibleSsid = this.WirelessNetworks.FirstOrDefault(item => item.HideSsid ==false);
                if (visibleSsid != null)
                {
                    this.SSID = visibleSsid.Ssid;
                }
                MKInterfaceWireless? hiddenSsid = this.WirelessNetworks.FirstOrDefault(item => item.HideSsid == true);
                if (hiddenSsid != null)
                {
                    this.HiddenSSID = hiddenSsid.Ssid;
                }
            }
        }
    }

}
