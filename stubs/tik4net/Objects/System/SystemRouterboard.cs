// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.System;

[TikEntity("/system/routerboard")]
public class SystemRouterboard
{
    public string CurrentFirmware { get; set; } = string.Empty;
    public string FactoryFirmware { get; set; } = string.Empty;
    public string FirmwareType { get; set; } = string.Empty;
    public bool Routerboard { get; set; }
    public string SerialNumber { get; set; } = string.Empty;
    public string UpgradeFirmware { get; set; } = string.Empty;
}
