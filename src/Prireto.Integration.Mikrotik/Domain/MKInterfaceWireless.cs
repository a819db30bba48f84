/*
 * Mirrors the tik4net wireless interface record as a plain class with settable properties and
 * converts it in both directions. The constructor that takes an InterfaceWireless copies every
 * property across one by one. ToTik4NetObject builds a fresh InterfaceWireless and copies the
 * values back, except Id. The two objects share nothing beyond the values assigned, so later edits
 * to this instance do not reach the source record. A converted object reflects this instance's
 * state at the moment ToTik4NetObject is called. Adding a property means adding a line to both
 * copy blocks, or the value is dropped on one side.
 */
using tik4net.Objects.Interface;

using static tik4net.Objects.Interface.InterfaceWireless;

namespace Prireto.Integration.Mikrotik.Domain;

/// <summary>
/// Each property keeps the name of its tik4net counterpart. Every value except Id is assigned in
/// both directions, so each pair must convert both ways; for numbers that means the types match
/// exactly.
/// </summary>
public class MKInterfaceWireless
{
    /// <summary>
    /// String properties start as empty strings, but that default only holds after the
    /// parameterless constructor. The copying constructor overwrites each one with whatever the
    /// source property holds.
    /// </summary>
    public string AdaptiveNoiseImmunity { get; set; } = string.Empty;

    public bool AllowSharedkey { get; set; }

    /// <summary>
    /// Numeric settings like this have no range check here; whatever is set is passed to
    /// ToTik4NetObject unchanged.
    /// </summary>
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

    /// <summary>
    /// Kept as a string, like Frequency and the other text settings, so this class does no parsing
    /// or validation of it.
    /// </summary>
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
    /// Filled only by the copying constructor. ToTik4NetObject does not carry it over, so an object
    /// built from it has no Id set by this class.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    public int L2mtu { get; set; }

    public string MacAddress { get; set; } = string.Empty;

    public string MasterInterface { get; set; } = string.Empty;

    public int MaxStationCount { get; set; }

    /// <summary>
    /// Holds the tik4net enum value as is, with no string conversion. A new instance starts at the
    /// enum's zero value.
    /// </summary>
    public WirelessMode Mode { get; set; }

    public int Mtu { get; set; }

    public string MulticastHelper { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string NoiseFloorThreshold { get; set; } = string.Empty;

    public int Nv2CellRadius { get; set; }

    public string Nv2NoiseFloorOffset { get; set; } = string.Empty;

    /// <summary>
    /// Copied in and out as plain text like every other string here. ToString is not overridden, so
    /// formatting an instance shows only the type name.
    /// </summary>
    public string Nv2PresharedKey { get; set; } = string.Empty;

    public string Nv2Qos { get; set; } = string.Empty;

    public string Nv2QueueCount { get; set; } = string.Empty;

    public string Nv2Security { get; set; } = string.Empty;

    public string OnFailRetryTime { get; set; } = string.Empty;

    public string PeriodicCalibration { get; set; } = string.Empty;

    public int PeriodicCalibrationInterval { get; set; }

    /// <summary>
    /// Like Mode, TxPowerMode and WirelessProtocol, stored as the tik4net enum and copied without
    /// conversion.
    /// </summary>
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

    /// <summary>
    /// Leaves every property at its default: empty strings, zero numbers, false flags and
    /// zero-valued enums. Used to build a record from scratch before calling ToTik4NetObject.
    /// </summary>
    public MKInterfaceWireless()
    {
    }

    /// <summary>
    /// Copies each property from the tik4net record one to one, Id included. The source is not
    /// kept, so later changes on either object do not affect the other. A null argument throws at
    /// the first property access.
    /// </summary>
    public MKInterfaceWireless(tik4net.Objects.Interface.InterfaceWireless tik4NetObject)
    {
        // Assignments follow the alphabetical order of the property declarations and do not depend
        // on one another.
        AdaptiveNoiseImmunity = tik4NetObject.AdaptiveNoiseImmunity;
        AllowSharedkey = tik4NetObject.AllowSharedkey;
        AntennaGain = tik4NetObject.AntennaGain;
        AntennaMode = tik4NetObject.AntennaMode;
        Area = tik4NetObject.Area;
        Arp = tik4NetObject.Arp;
        Band = tik4NetObject.Band;
        BasicRatesAG = tik4NetObject.BasicRatesAG;
        BasicRatesB = tik4NetObject.BasicRatesB;
        BridgeMode = tik4NetObject.BridgeMode;
        BurstTime = tik4NetObject.BurstTime;
        ChannelWidth = tik4NetObject.ChannelWidth;
        Comment = tik4NetObject.Comment;
        Compression = tik4NetObject.Compression;
        Country = tik4NetObject.Country;
        DefaultApTxLimit = tik4NetObject.DefaultApTxLimit;
        DefaultAuthentication = tik4NetObject.DefaultAuthentication;
        DefaultClientTxLimit = tik4NetObject.DefaultClientTxLimit;
        DefaultForwarding = tik4NetObject.DefaultForwarding;
        DfsMode = tik4NetObject.DfsMode;
        Disabled = tik4NetObject.Disabled;
        DisableRunningCheck = tik4NetObject.DisableRunningCheck;
        DisconnectTimeout = tik4NetObject.DisconnectTimeout;
        Distance = tik4NetObject.Distance;
        FrameLifetime = tik4NetObject.FrameLifetime;
        Frequency = tik4NetObject.Frequency;
        FrequencyMode = tik4NetObject.FrequencyMode;
        FrequencyOffset = tik4NetObject.FrequencyOffset;
        HideSsid = tik4NetObject.HideSsid;
        HtAmpduPriorities = tik4NetObject.HtAmpduPriorities;
        HtAmsduLimit = tik4NetObject.HtAmsduLimit;
        HtAmsduThreshold = tik4NetObject.HtAmsduThreshold;
        HtBasicMcs = tik4NetObject.HtBasicMcs;
        HtGuardInterval = tik4NetObject.HtGuardInterval;
        HtRxchains = tik4NetObject.HtRxchains;
        HtSupportedMcs = tik4NetObject.HtSupportedMcs;
        HtTxchains = tik4NetObject.HtTxchains;
        HwFragmentationThreshold = tik4NetObject.HwFragmentationThreshold;
        HwProtectionMode = tik4NetObject.HwProtectionMode;
        HwProtectionThreshold = tik4NetObject.HwProtectionThreshold;
        HwRetries = tik4NetObject.HwRetries;
        // Id is copied here but is the one property the reverse mapping skips.
        Id = tik4NetObject.Id;
        L2mtu = tik4NetObject.L2mtu;
        MacAddress = tik4NetObject.MacAddress;
        MasterInterface = tik4NetObject.MasterInterface;
        MaxStationCount = tik4NetObject.MaxStationCount;
        // Same enum type on both sides, so a direct assignment suffices; the same holds for
        // PreambleMode, TxPowerMode and WirelessProtocol below.
        Mode = tik4NetObject.Mode;
        Mtu = tik4NetObject.Mtu;
        MulticastHelper = tik4NetObject.MulticastHelper;
        Name = tik4NetObject.Name;
        NoiseFloorThreshold = tik4NetObject.NoiseFloorThreshold;
        Nv2CellRadius = tik4NetObject.Nv2CellRadius;
        Nv2NoiseFloorOffset = tik4NetObject.Nv2NoiseFloorOffset;
        Nv2PresharedKey = tik4NetObject.Nv2PresharedKey;
        Nv2Qos = tik4NetObject.Nv2Qos;
        Nv2QueueCount = tik4NetObject.Nv2QueueCount;
        Nv2Security = tik4NetObject.Nv2Security;
        OnFailRetryTime = tik4NetObject.OnFailRetryTime;
        PeriodicCalibration = tik4NetObject.PeriodicCalibration;
        PeriodicCalibrationInterval = tik4NetObject.PeriodicCalibrationInterval;
        PreambleMode = tik4NetObject.PreambleMode;
        PrismCardtype = tik4NetObject.PrismCardtype;
        ProprietaryExtension = tik4NetObject.ProprietaryExtension;
        RadioName = tik4NetObject.RadioName;
        RateSelection = tik4NetObject.RateSelection;
        RateSet = tik4NetObject.RateSet;
        ScanList = tik4NetObject.ScanList;
        SecurityProfile = tik4NetObject.SecurityProfile;
        Ssid = tik4NetObject.Ssid;
        StationBridgeCloneMac = tik4NetObject.StationBridgeCloneMac;
        SupportedRatesAG = tik4NetObject.SupportedRatesAG;
        SupportedRatesB = tik4NetObject.SupportedRatesB;
        TdmaDebug = tik4NetObject.TdmaDebug;
        TdmaHwTestMode = tik4NetObject.TdmaHwTestMode;
        TdmaOverrideRate = tik4NetObject.TdmaOverrideRate;
        TdmaOverrideSize = tik4NetObject.TdmaOverrideSize;
        TdmaPeriodSize = tik4NetObject.TdmaPeriodSize;
        TdmaTestMode = tik4NetObject.TdmaTestMode;
        TxPower = tik4NetObject.TxPower;
        TxPowerMode = tik4NetObject.TxPowerMode;
        UpdateStatsInterval = tik4NetObject.UpdateStatsInterval;
        VhtBasicMcs = tik4NetObject.VhtBasicMcs;
        VhtSupportedMcs = tik4NetObject.VhtSupportedMcs;
        WdsCostRange = tik4NetObject.WdsCostRange;
        WdsDefaultBridge = tik4NetObject.WdsDefaultBridge;
        WdsDefaultCost = tik4NetObject.WdsDefaultCost;
        WdsIgnoreSsid = tik4NetObject.WdsIgnoreSsid;
        WdsMode = tik4NetObject.WdsMode;
        WirelessProtocol = tik4NetObject.WirelessProtocol;
        WmmSupport = tik4NetObject.WmmSupport;
    }

    /// <summary>
    /// Builds a new InterfaceWireless on every call, so repeated calls return distinct objects that
    /// share no state. For example, converting twice and editing one result leaves the other
    /// unchanged.
    /// </summary>
    public InterfaceWireless ToTik4NetObject()
    {
        // A fresh object, so any property not assigned below keeps whatever default
        // InterfaceWireless gives it.
        var interfaceWirelessObj = new InterfaceWireless();

        // Same alphabetical order as the constructor, so the two blocks can be compared line by
        // line; they differ only in the missing Id.
        interfaceWirelessObj.AdaptiveNoiseImmunity = AdaptiveNoiseImmunity;
        interfaceWirelessObj.AllowSharedkey = AllowSharedkey;
        interfaceWirelessObj.AntennaGain = AntennaGain;
        interfaceWirelessObj.AntennaMode = AntennaMode;
        interfaceWirelessObj.Area = Area;
        interfaceWirelessObj.Arp = Arp;
        interfaceWirelessObj.Band = Band;
        interfaceWirelessObj.BasicRatesAG = BasicRatesAG;
        interfaceWirelessObj.BasicRatesB = BasicRatesB;
        interfaceWirelessObj.BridgeMode = BridgeMode;
        interfaceWirelessObj.BurstTime = BurstTime;
        interfaceWirelessObj.ChannelWidth = ChannelWidth;
        interfaceWirelessObj.Comment = Comment;
        interfaceWirelessObj.Compression = Compression;
        interfaceWirelessObj.Country = Country;
        interfaceWirelessObj.DefaultApTxLimit = DefaultApTxLimit;
        interfaceWirelessObj.DefaultAuthentication = DefaultAuthentication;
        interfaceWirelessObj.DefaultClientTxLimit = DefaultClientTxLimit;
        interfaceWirelessObj.DefaultForwarding = DefaultForwarding;
        interfaceWirelessObj.DfsMode = DfsMode;
        interfaceWirelessObj.Disabled = Disabled;
        interfaceWirelessObj.DisableRunningCheck = DisableRunningCheck;
        interfaceWirelessObj.DisconnectTimeout = DisconnectTimeout;
        interfaceWirelessObj.Distance = Distance;
        interfaceWirelessObj.FrameLifetime = FrameLifetime;
        interfaceWirelessObj.Frequency = Frequency;
        interfaceWirelessObj.FrequencyMode = FrequencyMode;
        interfaceWirelessObj.FrequencyOffset = FrequencyOffset;
        interfaceWirelessObj.HideSsid = HideSsid;
        interfaceWirelessObj.HtAmpduPriorities = HtAmpduPriorities;
        interfaceWirelessObj.HtAmsduLimit = HtAmsduLimit;
        interfaceWirelessObj.HtAmsduThreshold = HtAmsduThreshold;
        interfaceWirelessObj.HtBasicMcs = HtBasicMcs;
        interfaceWirelessObj.HtGuardInterval = HtGuardInterval;
        interfaceWirelessObj.HtRxchains = HtRxchains;
        interfaceWirelessObj.HtSupportedMcs = HtSupportedMcs;
        interfaceWirelessObj.HtTxchains = HtTxchains;
        interfaceWirelessObj.HwFragmentationThreshold = HwFragmentationThreshold;
        interfaceWirelessObj.HwProtectionMode = HwProtectionMode;
        interfaceWirelessObj.HwProtectionThreshold = HwProtectionThreshold;
        interfaceWirelessObj.HwRetries = HwRetries;
        // Id is skipped between HwRetries and L2mtu. For example, a record built from a source
        // with Id "*1" and Name "wlan1" converts back with Name "wlan1" and no Id assigned.
        interfaceWirelessObj.L2mtu = L2mtu;
        interfaceWirelessObj.MacAddress = MacAddress;
        interfaceWirelessObj.MasterInterface = MasterInterface;
        interfaceWirelessObj.MaxStationCount = MaxStationCount;
        interfaceWirelessObj.Mode = Mode;
        interfaceWirelessObj.Mtu = Mtu;
        interfaceWirelessObj.MulticastHelper = MulticastHelper;
        interfaceWirelessObj.Name = Name;
        interfaceWirelessObj.NoiseFloorThreshold = NoiseFloorThreshold;
        interfaceWirelessObj.Nv2CellRadius = Nv2CellRadius;
        interfaceWirelessObj.Nv2NoiseFloorOffset = Nv2NoiseFloorOffset;
        interfaceWirelessObj.Nv2PresharedKey = Nv2PresharedKey;
        interfaceWirelessObj.Nv2Qos = Nv2Qos;
        interfaceWirelessObj.Nv2QueueCount = Nv2QueueCount;
        interfaceWirelessObj.Nv2Security = Nv2Security;
        interfaceWirelessObj.OnFailRetryTime = OnFailRetryTime;
        interfaceWirelessObj.PeriodicCalibration = PeriodicCalibration;
        interfaceWirelessObj.PeriodicCalibrationInterval = PeriodicCalibrationInterval;
        interfaceWirelessObj.PreambleMode = PreambleMode;
        interfaceWirelessObj.PrismCardtype = PrismCardtype;
        interfaceWirelessObj.ProprietaryExtension = ProprietaryExtension;
        interfaceWirelessObj.RadioName = RadioName;
        interfaceWirelessObj.RateSelection = RateSelection;
        interfaceWirelessObj.RateSet = RateSet;
        interfaceWirelessObj.ScanList = ScanList;
        interfaceWirelessObj.SecurityProfile = SecurityProfile;
        interfaceWirelessObj.Ssid = Ssid;
        interfaceWirelessObj.StationBridgeCloneMac = StationBridgeCloneMac;
        interfaceWirelessObj.SupportedRatesAG = SupportedRatesAG;
        interfaceWirelessObj.SupportedRatesB = SupportedRatesB;
        interfaceWirelessObj.TdmaDebug = TdmaDebug;
        interfaceWirelessObj.TdmaHwTestMode = TdmaHwTestMode;
        interfaceWirelessObj.TdmaOverrideRate = TdmaOverrideRate;
        interfaceWirelessObj.TdmaOverrideSize = TdmaOverrideSize;
        interfaceWirelessObj.TdmaPeriodSize = TdmaPeriodSize;
        interfaceWirelessObj.TdmaTestMode = TdmaTestMode;
        interfaceWirelessObj.TxPower = TxPower;
        interfaceWirelessObj.TxPowerMode = TxPowerMode;
        interfaceWirelessObj.UpdateStatsInterval = UpdateStatsInterval;
        interfaceWirelessObj.VhtBasicMcs = VhtBasicMcs;
        interfaceWirelessObj.VhtSupportedMcs = VhtSupportedMcs;
        interfaceWirelessObj.WdsCostRange = WdsCostRange;
        interfaceWirelessObj.WdsDefaultBridge = WdsDefaultBridge;
        interfaceWirelessObj.WdsDefaultCost = WdsDefaultCost;
        interfaceWirelessObj.WdsIgnoreSsid = WdsIgnoreSsid;
        interfaceWirelessObj.WdsMode = WdsMode;
        interfaceWirelessObj.WirelessProtocol = WirelessProtocol;
        interfaceWirelessObj.WmmSupport = WmmSupport;

        // The caller gets the only reference to this object; this instance keeps none.
        return interfaceWirelessObj;
    }
}
