// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net;

/// <summary>The router answered a command (or the login) with !trap or !fatal; Message is the router's own message.</summary>
public class TikCommandException : Exception
{
    public TikCommandException(string message) : base(message)
    {
    }
}
