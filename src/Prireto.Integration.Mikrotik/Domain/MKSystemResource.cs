/*
 * One-way copy of tik4net's system resource record. The constructor copies fifteen values across,
 * there is no conversion back, and ToString prints every property as name and value pairs.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MKSystemResource
{
    public string ArchitectureName { get; set; } = string.Empty;

    public string BoardName { get; set; } = string.Empty;

    public string BuildTime { get; set; } = string.Empty;

    public string Cpu { get; set; } = string.Empty;

    public long CpuCount { get; set; }

    public long CpuFrequency { get; set; }

    public long CpuLoad { get; set; }

    public long FreeHddSpace { get; set; }

    public long FreeMemory { get; set; }

    public long TotalHddSpace { get; set; }

    public long TotalMemory { get; set; }

    /// <summary>
    /// Named RouterUptime here but filled from the tik4net Uptime property; it is the only renamed
    /// field.
    /// </summary>
    public TimeSpan RouterUptime { get; set; }

    public string Version { get; set; } = string.Empty;

    public long WriteSectSinceReboot { get; set; }

    public long WriteSectTotal { get; set; }

    /// <summary>
    /// Leaves strings empty, numbers zero and RouterUptime at TimeSpan.Zero.
    /// </summary>
    public MKSystemResource()
    {
    }

    /// <summary>
    /// Uses the fully qualified type name because this file has no tik4net using; a null argument
    /// throws at the first property access.
    /// </summary>
    public MKSystemResource(tik4net.Objects.System.SystemResource tik4NetObject)
    {
        ArchitectureName = tik4NetObject.ArchitectureName;
        BoardName = tik4NetObject.BoardName;
        BuildTime = tik4NetObject.BuildTime;
        Cpu = tik4NetObject.Cpu;
        CpuCount = tik4NetObject.CpuCount;
        CpuFrequency = tik4NetObject.CpuFrequency;
        CpuLoad = tik4NetObject.CpuLoad;
        FreeHddSpace = tik4NetObject.FreeHddSpace;
        FreeMemory = tik4NetObject.FreeMemory;
        TotalHddSpace = tik4NetObject.TotalHddSpace;
        TotalMemory = tik4NetObject.TotalMemory;
        RouterUptime = tik4NetObject.Uptime;
        Version = tik4NetObject.Version;
        WriteSectSinceReboot = tik4NetObject.WriteSectSinceReboot;
        WriteSectTotal = tik4NetObject.WriteSectTotal;
    }

    /// <summary>
    /// Interpolation formats RouterUptime in TimeSpan's standard form, so an uptime of one day and
    /// two hours prints as 1.02:00:00.
    /// </summary>
    public override string ToString()
    {
        return $"{nameof(ArchitectureName)}: {ArchitectureName}, {nameof(BoardName)}: {BoardName}, {nameof(BuildTime)}: {BuildTime}, {nameof(Cpu)}: {Cpu}, {nameof(CpuCount)}: {CpuCount}, {nameof(CpuFrequency)}: {CpuFrequency}, {nameof(CpuLoad)}: {CpuLoad}, {nameof(FreeHddSpace)}: {FreeHddSpace}, {nameof(FreeMemory)}: {FreeMemory}, {nameof(TotalHddSpace)}: {TotalHddSpace}, {nameof(TotalMemory)}: {TotalMemory}, {nameof(RouterUptime)}: {RouterUptime}, {nameof(Version)}: {Version}, {nameof(WriteSectSinceReboot)}: {WriteSectSinceReboot}, {nameof(WriteSectTotal)}: {WriteSectTotal}";
    }
}
