// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Api;

/// <summary>One "!re" row of a reply: its "=name=value" words as a dictionary.</summary>
public class ApiReSentence : ITikReSentence
{
    private readonly Dictionary<string, string> _words = new Dictionary<string, string>();

    public IReadOnlyDictionary<string, string> Words => _words;

    public ApiReSentence(IEnumerable<string> words)
    {
        foreach (string word in words)
        {
            int separator = word.IndexOf('=', 1);
            if (word.StartsWith('=') && separator > 0)
            {
                _words[word.Substring(1, separator - 1)] = word.Substring(separator + 1);
            }
        }
    }

    public string GetId()
    {
        return GetResponseField(".id");
    }

    public string GetResponseField(string fieldName)
    {
        if (!_words.TryGetValue(fieldName, out string? value))
        {
            throw new KeyNotFoundException($"Field '{fieldName}' is not in the response.");
        }
        return value;
    }

    public string GetResponseFieldOrDefault(string fieldName, string defaultValue)
    {
        return _words.TryGetValue(fieldName, out string? value) ? value : defaultValue;
    }
}
