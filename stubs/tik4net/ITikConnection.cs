// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net;

public interface ITikConnection : IDisposable
{
    event EventHandler<TikConnectionCommCallbackEventArgs>? OnReadRow;
    event EventHandler<TikConnectionCommCallbackEventArgs>? OnWriteRow;

    void Open(string host, int port, string user, string password);
    void Close();
    ITikCommand CreateCommand(string commandText, params ITikCommandParameter[] parameters);
    ITikCommand CreateCommandAndParameters(string commandText, params string[] parameterNamesAndValues);
    ITikCommandParameter CreateParameter(string name, string value);
}
