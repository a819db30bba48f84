// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net;

public interface ITikReSentence
{
    IReadOnlyDictionary<string, string> Words { get; }
    string GetId();
    string GetResponseField(string fieldName);
    string GetResponseFieldOrDefault(string fieldName, string defaultValue);
}
