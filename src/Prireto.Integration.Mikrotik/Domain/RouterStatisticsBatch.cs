/*
 * Header for one run of statistics collection: connection name, id, record count, status text, a
 * start time and a nullable end time. ToString prints every field for logs.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class RouterStatisticsBatch
{
    public string ConnectionName { get; set; } = string.Empty;
    public long Id { get; set; } = 0;
    public int Count { get; set; }
    public string Status { get; set; } = string.Empty;
    public DateTime StartTime { get; set; }
    public DateTime? EndTime { get; set; }

    public override string ToString()
    {
        return $"{nameof(this.Id)}: {this.Id}, {nameof(this.Count)}: {this.Count}, {nameof(this.ConnectionName)}: {this.ConnectionName}, {nameof(this.Status)}: {this.Status}, {nameof(this.StartTime)}: {this.StartTime}, {nameof(this.EndTime)}: {this.EndTime}";
    }
}
