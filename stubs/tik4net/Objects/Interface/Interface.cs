// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Interface;

[TikEntity("/interface")]
public class Interface
{
    public string Type { get; set; } = string.Empty;
    public long TxByte { get; set; }
    public long RxByte { get; set; }
}
