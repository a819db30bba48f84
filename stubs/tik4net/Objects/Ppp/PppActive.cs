// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects.Ppp;

[TikEntity("/ppp/active")]
public class PppActive
{
    public string Name { get; set; } = string.Empty;
    public string Address { get; set; } = string.Empty;
}
