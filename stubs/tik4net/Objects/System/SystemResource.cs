// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.System;

[TikEntity("/system/resource")]
public class SystemResource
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
    public TimeSpan Uptime { get; set; }
    public string Version { get; set; } = string.Empty;
    public long WriteSectSinceReboot { get; set; }
    public long WriteSectTotal { get; set; }
}
