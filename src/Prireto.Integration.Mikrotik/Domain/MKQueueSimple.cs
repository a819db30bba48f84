/*
 * Represents a simple queue entry from tik4net and converts it both ways, but the two directions
 * are not symmetric. The constructor copies all 32 properties. ToTik4NetObject writes back only
 * 15: the burst, limit, destination, target, parent, priority, queue, name, comment and disabled
 * fields plus TotalMaxLimit and TotalQueue. Counters, rates, the Dynamic and Invalid flags and Id
 * are left unassigned on the new object. A round trip therefore keeps those 15 values but drops
 * values such as Bytes, Rate and Dynamic.
 */
using tik4net.Objects.Ip;
using tik4net.Objects.Queue;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKQueueSimple
{
    public string BurstLimit { get; set; } = string.Empty;

    public string BurstThreshold { get; set; } = string.Empty;

    public string BurstTime { get; set; } = string.Empty;

    /// <summary>
    /// Statistics like this and Rate are kept as strings, while their Total counterparts are longs;
    /// all of them come in only through the constructor.
    /// </summary>
    public string Bytes { get; set; } = string.Empty;

    public string Comment { get; set; } = string.Empty;

    public bool Disabled { get; set; }

    public string Dropped { get; set; } = string.Empty;

    public string Dst { get; set; } = string.Empty;

    /// <summary>
    /// Like Invalid and Id, read in by the constructor but never written by ToTik4NetObject.
    /// </summary>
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

    /// <summary>
    /// Of the Total properties, only TotalMaxLimit and TotalQueue are copied back; the rest flow
    /// one way.
    /// </summary>
    public long TotalBytes { get; set; }

    public long TotalDropped { get; set; }

    public long TotalMaxLimit { get; set; }

    public long TotalPacketRate { get; set; }

    public long TotalPackets { get; set; }

    public string TotalQueue { get; set; } = string.Empty;

    public long TotalQueuedBytes { get; set; }

    public long TotalQueuedPackets { get; set; }

    public long TotalRate { get; set; }

    public MKQueueSimple()
    {
    }

    /// <summary>
    /// Copies every property, Id included; a null argument throws at the first property access.
    /// </summary>
    public MKQueueSimple(QueueSimple tik4NetObject)
    {
        BurstLimit = tik4NetObject.BurstLimit;
        BurstThreshold = tik4NetObject.BurstThreshold;
        BurstTime = tik4NetObject.BurstTime;
        Bytes = tik4NetObject.Bytes;
        Comment = tik4NetObject.Comment;
        Disabled = tik4NetObject.Disabled;
        Dropped = tik4NetObject.Dropped;
        Dst = tik4NetObject.Dst;
        Dynamic = tik4NetObject.Dynamic;
        Id = tik4NetObject.Id;
        Invalid = tik4NetObject.Invalid;
        LimitAt = tik4NetObject.LimitAt;
        MaxLimit = tik4NetObject.MaxLimit;
        Name = tik4NetObject.Name;
        PacketRate = tik4NetObject.PacketRate;
        Packets = tik4NetObject.Packets;
        Parent = tik4NetObject.Parent;
        Priority = tik4NetObject.Priority;
        Queue = tik4NetObject.Queue;
        QueuedBytes = tik4NetObject.QueuedBytes;
        QueuedPackets = tik4NetObject.QueuedPackets;
        Rate = tik4NetObject.Rate;
        Target = tik4NetObject.Target;
        TotalBytes = tik4NetObject.TotalBytes;
        TotalDropped = tik4NetObject.TotalDropped;
        TotalMaxLimit = tik4NetObject.TotalMaxLimit;
        TotalPacketRate = tik4NetObject.TotalPacketRate;
        TotalPackets = tik4NetObject.TotalPackets;
        TotalQueue = tik4NetObject.TotalQueue;
        TotalQueuedBytes = tik4NetObject.TotalQueuedBytes;
        TotalQueuedPackets = tik4NetObject.TotalQueuedPackets;
        TotalRate = tik4NetObject.TotalRate;
    }

    public tik4net.Objects.Queue.QueueSimple ToTik4NetObject()
    {
        // A new QueueSimple on each call; properties not assigned below keep the defaults
        // QueueSimple gives them.
        var queueSimpleObj = new QueueSimple();

        // Example: a queue read with Name "q1", Comment "test" and Bytes "5" converts back with
        // Name and Comment set and Bytes not assigned.
        queueSimpleObj.BurstLimit = BurstLimit;
        queueSimpleObj.BurstThreshold = BurstThreshold;
        queueSimpleObj.BurstTime = BurstTime;
        queueSimpleObj.Comment = Comment;
        queueSimpleObj.Disabled = Disabled;
        queueSimpleObj.Dst = Dst;
        queueSimpleObj.LimitAt = LimitAt;
        queueSimpleObj.MaxLimit = MaxLimit;
        queueSimpleObj.Name = Name;
        queueSimpleObj.Parent = Parent;
        queueSimpleObj.Priority = Priority;
        queueSimpleObj.Queue = Queue;
        queueSimpleObj.Target = Target;
        // TotalMaxLimit and TotalQueue are the only Total fields written back.
        queueSimpleObj.TotalMaxLimit = TotalMaxLimit;
        queueSimpleObj.TotalQueue = TotalQueue;

        return queueSimpleObj;
    }
}
