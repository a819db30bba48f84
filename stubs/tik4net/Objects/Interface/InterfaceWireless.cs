// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Interface;

/// <summary>
/// The properties carry no TikProperty attributes here, unlike tik4net, where each names the
/// RouterOS field it maps to, such as "adaptive-noise-immunity" for AdaptiveNoiseImmunity.
/// </summary>
[TikEntity("/interface/wireless")]
public class InterfaceWireless
{
    /// <summary>
    /// The members carry no TikEnum attributes here, unlike tik4net, where each names its RouterOS
    /// value, such as "station-wds" for StationWds.
    /// </summary>
    public enum WirelessMode
    {
        Station,
        StationWds,
        ApBridge,
        Bridge,
        AlignmentOnly,
        NstremeDualSlave,
        WdsSlave,
        StationPseudobridge,
        StationPseudobridgeClone,
        StationBridge
    }

    public enum WirelessPreambleMode
    {
        Long,
        Short,
        Both
    }

    public enum WirelessTxPowerMode
    {
        Default,
        CardRates,
        AllRatesFixed,
        ManualTable
    }

    public enum WirelessWirelessProtocol
    {
        Any,
        Nstreme,
        Nv2,
        Nv2Nstreme,
        Unspecified
    }

    public string AdaptiveNoiseImmunity { get; set; } = string.Empty;
    public bool AllowSharedkey { get; set; }
    public long AntennaGain { get; set; }
    public string AntennaMode { get; set; } = string.Empty;
    public string Area { get; set; } = string.Empty;
    public string Arp { get; set; } = string.Empty;
    public string Band { get; set; } = string.Empty;
    public string BasicRatesAG { get; set; } = string.Empty;
    public string BasicRatesB { get; set; } = string.Empty;
    public string BridgeMode { get; set; } = string.Empty;
    public string BurstTime { get; set; } = string.Empty;
    public string ChannelWidth { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public bool Compression { get; set; }
    public string Country { get; set; } = string.Empty;
    public long DefaultApTxLimit { get; set; }
    public bool DefaultAuthentication { get; set; }
    public long DefaultClientTxLimit { get; set; }
    public bool DefaultForwarding { get; set; }
    public string DfsMode { get; set; } = string.Empty;
    public bool Disabled { get; set; }
    public bool DisableRunningCheck { get; set; }
    public string DisconnectTimeout { get; set; } = string.Empty;
    public string Distance { get; set; } = string.Empty;
    public long FrameLifetime { get; set; }
    public string Frequency { get; set; } = string.Empty;
    public string FrequencyMode { get; set; } = string.Empty;
    public int FrequencyOffset { get; set; }
    public bool HideSsid { get; set; }
    public string HtAmpduPriorities { get; set; } = string.Empty;
    public string HtAmsduLimit { get; set; } = string.Empty;
    public string HtAmsduThreshold { get; set; } = string.Empty;
    public string HtBasicMcs { get; set; } = string.Empty;
    public string HtGuardInterval { get; set; } = string.Empty;
    public string HtRxchains { get; set; } = string.Empty;
    public string HtSupportedMcs { get; set; } = string.Empty;
    public string HtTxchains { get; set; } = string.Empty;
    public string HwFragmentationThreshold { get; set; } = string.Empty;
    public string HwProtectionMode { get; set; } = string.Empty;
    public int HwProtectionThreshold { get; set; }
    public int HwRetries { get; set; }
    /// <summary>
    /// In tik4net this property maps to the RouterOS ".id" field through its attribute; here it has
    /// none.
    /// </summary>
    public string Id { get; set; } = string.Empty;
    public int L2mtu { get; set; }
    public string MacAddress { get; set; } = string.Empty;
    public string MasterInterface { get; set; } = string.Empty;
    public int MaxStationCount { get; set; }
    public WirelessMode Mode { get; set; }
    public int Mtu { get; set; }
    public string MulticastHelper { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string NoiseFloorThreshold { get; set; } = string.Empty;
    public int Nv2CellRadius { get; set; }
    public string Nv2NoiseFloorOffset { get; set; } = string.Empty;
    public string Nv2PresharedKey { get; set; } = string.Empty;
    public string Nv2Qos { get; set; } = string.Empty;
    public string Nv2QueueCount { get; set; } = string.Empty;
    public string Nv2Security { get; set; } = string.Empty;
    public string OnFailRetryTime { get; set; } = string.Empty;
    public string PeriodicCalibration { get; set; } = string.Empty;
    public int PeriodicCalibrationInterval { get; set; }
    public WirelessPreambleMode PreambleMode { get; set; }
    public string PrismCardtype { get; set; } = string.Empty;
    public string ProprietaryExtension { get; set; } = string.Empty;
    public string RadioName { get; set; } = string.Empty;
    public string RateSelection { get; set; } = string.Empty;
    public string RateSet { get; set; } = string.Empty;
    public string ScanList { get; set; } = string.Empty;
    public string SecurityProfile { get; set; } = string.Empty;
    public string Ssid { get; set; } = string.Empty;
    public string StationBridgeCloneMac { get; set; } = string.Empty;
    public string SupportedRatesAG { get; set; } = string.Empty;
    public string SupportedRatesB { get; set; } = string.Empty;
    public long TdmaDebug { get; set; }
    public long TdmaHwTestMode { get; set; }
    public string TdmaOverrideRate { get; set; } = string.Empty;
    public long TdmaOverrideSize { get; set; }
    public int TdmaPeriodSize { get; set; }
    public long TdmaTestMode { get; set; }
    public int TxPower { get; set; }
    public WirelessTxPowerMode TxPowerMode { get; set; }
    public string UpdateStatsInterval { get; set; } = string.Empty;
    public string VhtBasicMcs { get; set; } = string.Empty;
    public string VhtSupportedMcs { get; set; } = string.Empty;
    public string WdsCostRange { get; set; } = string.Empty;
    public string WdsDefaultBridge { get; set; } = string.Empty;
    public string WdsDefaultCost { get; set; } = string.Empty;
    public bool WdsIgnoreSsid { get; set; }
    public string WdsMode { get; set; } = string.Empty;
    public WirelessWirelessProtocol WirelessProtocol { get; set; }
    public string WmmSupport { get; set; } = string.Empty;
}
