// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Queue;

/// <summary>
/// The properties carry no TikProperty attributes here, unlike tik4net, where each names the
/// RouterOS field it maps to, such as ".id" for Id.
/// </summary>
[TikEntity("/queue/simple")]
public class QueueSimple
{
    public string BurstLimit { get; set; } = string.Empty;
    public string BurstThreshold { get; set; } = string.Empty;
    public string BurstTime { get; set; } = string.Empty;
    public string Bytes { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
    public bool Disabled { get; set; }
    public string Dropped { get; set; } = string.Empty;
    public string Dst { get; set; } = string.Empty;
    public bool Dynamic { get; set; }
    public string Id { get; set; } = string.Empty;
    public bool Invalid { get; set; }
    public string LimitAt { get; set; } = string.Empty;
    public string MaxLimit { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string PacketRate { get; set; } = string.Empty;
    public string Packets { get; set; } = string.Empty;
    public string Parent { get; set; } = string.Empty;
    public string Priority { get; set; } = string.Empty;
    public string Queue { get; set; } = string.Empty;
    public string QueuedBytes { get; set; } = string.Empty;
    public string QueuedPackets { get; set; } = string.Empty;
    public string Rate { get; set; } = string.Empty;
    public string Target { get; set; } = string.Empty;
    public long TotalBytes { get; set; }
    public long TotalDropped { get; set; }
    public long TotalMaxLimit { get; set; }
    public long TotalPacketRate { get; set; }
    public long TotalPackets { get; set; }
    public string TotalQueue { get; set; } = string.Empty;
    public long TotalQueuedBytes { get; set; }
    public long TotalQueuedPackets { get; set; }
    public long TotalRate { get; set; }
}
