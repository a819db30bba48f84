/*
 * Converts routerboard data both ways between the tik4net SystemRouterboard type and this class,
 * which the router info types read firmware and serial number from. Both directions map the same
 * six fields, so a round trip keeps them all.
 */
using tik4net.Objects.System;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKSystemRouterboard
{
    public string CurrentFirmware { get; set; } = string.Empty;
    public string FactoryFirmware { get; set; } = string.Empty;
    public string FirmwareType { get; set; } = string.Empty;
    public bool Routerboard { get; set; } = false;
    public string SerialNumber { get; set; } = string.Empty;
    public string UpgradeFirmware { get; set; } = string.Empty;

    /// <summary>
    /// Leaves every text empty and Routerboard false. The info classes use this as their starting
    /// value.
    /// </summary>
    public MKSystemRouterboard()
    {
    }
    /// <summary>
    /// Copies field by field. A null argument throws NullReferenceException on the first read.
    /// </summary>
    public MKSystemRouterboard(SystemRouterboard tik4NetObject)
    {
        this.CurrentFirmware = tik4NetObject.CurrentFirmware;
        this.FactoryFirmware = tik4NetObject.FactoryFirmware;
        this.FirmwareType = tik4NetObject.FirmwareType;
        this.Routerboard = tik4NetObject.Routerboard;
        this.SerialNumber = tik4NetObject.SerialNumber;
        this.UpgradeFirmware = tik4NetObject.UpgradeFirmware;
    }
    /// <summary>
    /// Builds a new tik4net object on each call, so later changes to this instance do not reach it.
    /// </summary>
    public SystemRouterboard ToTik4NetObject()
    {
        SystemRouterboard tik4NetObject = new SystemRouterboard()
        {
            CurrentFirmware = this.CurrentFirmware,
            FactoryFirmware = this.FactoryFirmware,
            FirmwareType = this.FirmwareType,
            Routerboard = this.Routerboard,
            SerialNumber = this.SerialNumber,
            UpgradeFirmware = this.UpgradeFirmware
        };
        return tik4NetObject;
    }
    public override string ToString()
    {
        return $"{nameof(this.SerialNumber)}: {this.SerialNumber}, {nameof(this.Routerboard)}: {this.Routerboard}, {nameof(this.FirmwareType)}: {this.FirmwareType}, {nameof(this.FactoryFirmware)}: {this.FactoryFirmware}, {nameof(this.CurrentFirmware)}: {this.CurrentFirmware}, {nameof(this.UpgradeFirmware)}: {this.UpgradeFirmware}";
    }
}
