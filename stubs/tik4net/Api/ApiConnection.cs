// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
using System.Net.Sockets;

namespace tik4net.Api;

/// <summary>A RouterOS API connection over TCP: one command at a time, each word raised as a row event.</summary>
public class ApiConnection : ITikConnection
{
    private readonly object _lock = new object();
    private TcpClient? _client;
    private NetworkStream? _stream;

    public event EventHandler<TikConnectionCommCallbackEventArgs>? OnReadRow;
    public event EventHandler<TikConnectionCommCallbackEventArgs>? OnWriteRow;

    public void Open(string host, int port, string user, string password)
    {
        _client = new TcpClient();
        _client.Connect(host, port);
        _stream = _client.GetStream();
        Execute("/login", new[] { "=name=" + user, "=password=" + password });
    }

    public void Close()
    {
        _stream?.Dispose();
        _client?.Dispose();
        _stream = null;
        _client = null;
    }

    public void Dispose()
    {
        Close();
    }

    public ITikCommand CreateCommand(string commandText, params ITikCommandParameter[] parameters)
    {
        return new ApiCommand(this, commandText, parameters);
    }

    public ITikCommand CreateCommandAndParameters(string commandText, params string[] parameterNamesAndValues)
    {
        List<ITikCommandParameter> parameters = new List<ITikCommandParameter>();
        for (int i = 0; i + 1 < parameterNamesAndValues.Length; i += 2)
        {
            parameters.Add(CreateParameter(parameterNamesAndValues[i], parameterNamesAndValues[i + 1]));
        }
        return new ApiCommand(this, commandText, parameters.ToArray());
    }

    public ITikCommandParameter CreateParameter(string name, string value)
    {
        return new ApiCommandParameter(name, value);
    }

    /// <summary>Sends one sentence and reads the reply up to "!done": the "!re" rows and the "=ret=" value; "!trap" and "!fatal" throw.</summary>
    internal (List<ITikReSentence> Rows, string? Ret) Execute(string path, IEnumerable<string> arguments)
    {
        lock (_lock)
        {
            NetworkStream stream = _stream ?? throw new InvalidOperationException("The connection is not open.");
            List<string> words = new List<string> { path };
            words.AddRange(arguments);
            foreach (string word in words)
            {
                OnWriteRow?.Invoke(this, new TikConnectionCommCallbackEventArgs(word));
            }
            ApiWordCodec.WriteSentence(stream, words);

            List<ITikReSentence> rows = new List<ITikReSentence>();
            string? trap = null;
            while (true)
            {
                List<string> sentence = ApiWordCodec.ReadSentence(stream) ?? throw new IOException("The router closed the connection.");
                foreach (string word in sentence)
                {
                    OnReadRow?.Invoke(this, new TikConnectionCommCallbackEventArgs(word));
                }
                ApiReSentence reply = new ApiReSentence(sentence.Skip(1));
                switch (sentence.FirstOrDefault())
                {
                    case "!re":
                        rows.Add(reply);
                        break;
                    // A trap is thrown here only at "!done", as a plain TikCommandException, and
                    // "!fatal" throws the same type; tik4net throws its own subtypes for these
                    // replies, so a handler catching only such a subtype catches nothing from this
                    // stub.
                    case "!trap":
                        trap = reply.GetResponseFieldOrDefault("message", "The router refused the command.");
                        break;
                    case "!fatal":
                        Close();
                        throw new TikCommandException(sentence.Count > 1 ? sentence[1] : "The router closed the connection.");
                    case "!done":
                        if (trap != null)
                        {
                            throw new TikCommandException(trap);
                        }
                        return (rows, reply.Words.TryGetValue("ret", out string? ret) ? ret : null);
                }
            }
        }
    }
}
