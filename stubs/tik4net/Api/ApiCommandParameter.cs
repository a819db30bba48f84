// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Api;

public class ApiCommandParameter : ITikCommandParameter
{
    public string Name { get; }
    public string Value { get; }

    public ApiCommandParameter(string name, string value)
    {
        Name = name;
        Value = value;
    }
}
