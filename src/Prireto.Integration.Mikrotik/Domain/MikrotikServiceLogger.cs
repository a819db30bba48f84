/*
 * Collects the API words read from and written to a router's tik4net connections, tagging each
 * with the router's name and host. The two handlers match the connection's read and write
 * callbacks.
 */
using tik4net;

namespace Prireto.Integration.Mikrotik.Domain;

// records the API words written to and read from one router's connections
public class MikrotikServiceLogger
{
    private readonly string _name;
    private readonly string _host;

    public IList<ServiceLogLine> Lines { get; } = new List<ServiceLogLine>();

    public MikrotikServiceLogger(string name, string host)
    {
        _name = name;
        _host = host;
    }

    public void Connection_OnReadRow(object? sender, TikConnectionCommCallbackEventArgs e)
    {
        AddLine("Read", e.Word);
    }

    public void Connection_OnWriteRow(object? sender, TikConnectionCommCallbackEventArgs e)
    {
        AddLine("Write", e.Word);
    }

    private void AddLine(string action, string line)
    {
        // Adds are serialised on Lines itself, so words from several connections never interleave
        // within one add.
        lock (this.Lines)
        {
            this.Lines.Add(new ServiceLogLine { Name = _name, Host = _host, Action = action, Line = line });
        }
    }
}
