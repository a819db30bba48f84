// Stand-in for one MikroTik router: answers RouterOS API sentences from its menus (rows of field -> text).
using System.Globalization;
using System.Net.Sockets;

namespace RouterOs;

public class SimulatedRouter
{
    private readonly object _lock = new object();
    private readonly List<TcpClient> _connections = new List<TcpClient>();
    private DateTime _startTime = DateTime.UtcNow;

    public string Name { get; set; } = string.Empty;
    public string Address { get; set; } = "127.0.0.1";
    public List<int> ApiPorts { get; set; } = new List<int>();
    public string User { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string? FilesFolder { get; set; }
    public Dictionary<string, List<Dictionary<string, string>>> Menus { get; set; } = new Dictionary<string, List<Dictionary<string, string>>>();

    /// <summary>Starts the router: its uptime counts from now, and rows without ".id" get *1, *2, ...</summary>
    internal void Prepare()
    {
        _startTime = DateTime.UtcNow;
        foreach (List<Dictionary<string, string>> rows in Menus.Values)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].TryAdd(".id", "*" + (i + 1).ToString("X", CultureInfo.InvariantCulture));
            }
        }
    }

    internal void AddConnection(TcpClient client)
    {
        lock (_lock)
        {
            _connections.Add(client);
        }
    }

    internal void RemoveConnection(TcpClient client)
    {
        lock (_lock)
        {
            _connections.Remove(client);
        }
    }

    /// <summary>Drops every connection and restarts the uptime.</summary>
    internal void Reboot()
    {
        lock (_lock)
        {
            _startTime = DateTime.UtcNow;
        }
        DropConnections();
    }

    internal void DropConnections()
    {
        List<TcpClient> connections;
        lock (_lock)
        {
            connections = _connections.ToList();
        }
        foreach (TcpClient client in connections)
        {
            client.Close();
        }
    }

    internal IEnumerable<List<string>> Answer(List<string> sentence, ref bool loggedIn)
    {
        string path = sentence[0];
        Dictionary<string, string> attributes = Fields(sentence, '=');
        if (path == "/login")
        {
            if (attributes.GetValueOrDefault("name") == User && attributes.GetValueOrDefault("password") == Password)
            {
                loggedIn = true;
                return new[] { Done() };
            }
            return Trap("invalid user name or password (6)");
        }
        if (!loggedIn)
        {
            return Trap("not logged in");
        }
        lock (_lock)
        {
            if (path.EndsWith("/print"))
            {
                // Here only "?name=value" words filter rows, by exact match, and "=.proplist=" is
                // not applied, so every field comes back. RouterOS also supports query operators
                // such as "?>name=" and "?#", and returns only the listed properties.
                return Print(path.Substring(0, path.Length - "/print".Length), Fields(sentence, '?'));
            }
            if (path.EndsWith("/set"))
            {
                return Set(path.Substring(0, path.Length - "/set".Length), attributes);
            }
            if (Menus.TryGetValue(path, out List<Dictionary<string, string>>? answers))
            {
                return Command(path, answers, attributes);
            }
            return Trap("no such command");
        }
    }

    private IEnumerable<List<string>> Print(string menu, Dictionary<string, string> queries)
    {
        List<Dictionary<string, string>>? rows = menu switch
        {
            "/file" => FileRows(),
            "/system/resource" => Menus.GetValueOrDefault(menu)?.Select(row => new Dictionary<string, string>(row) { ["uptime"] = Uptime() }).ToList(),
            _ => Menus.GetValueOrDefault(menu)
        };
        if (rows == null)
        {
            return Trap("no such command prefix");
        }
        IEnumerable<Dictionary<string, string>> selected = rows.Where(row => queries.All(query => row.GetValueOrDefault(query.Key) == query.Value));
        return selected.Select(Row).Append(Done()).ToList();
    }

    private IEnumerable<List<string>> Set(string menu, Dictionary<string, string> attributes)
    {
        Dictionary<string, string>? row = Menus.GetValueOrDefault(menu)?.FirstOrDefault(item => item[".id"] == attributes.GetValueOrDefault(".id"));
        if (row == null)
        {
            return Trap("no such item");
        }
        foreach (KeyValuePair<string, string> attribute in attributes.Where(item => item.Key != ".id"))
        {
            // This stub stores any field name it is given, whereas RouterOS answers an unknown
            // parameter with a trap.
            row[attribute.Key] = attribute.Value;
        }
        return new[] { Done() };
    }

    /// <summary>Commands such as /interface/lte/info (".id" picks the row of the parent menu's item) or /interface/lte/at-chat (rows whose fields match the attributes).</summary>
    private IEnumerable<List<string>> Command(string path, List<Dictionary<string, string>> answers, Dictionary<string, string> attributes)
    {
        IEnumerable<Dictionary<string, string>> rows = answers;
        if (attributes.TryGetValue(".id", out string? id))
        {
            List<Dictionary<string, string>>? items = Menus.GetValueOrDefault(path.Substring(0, path.LastIndexOf('/')));
            int index = items?.FindIndex(item => item[".id"] == id) ?? -1;
            rows = index >= 0 && index < answers.Count ? new[] { answers[index] } : Array.Empty<Dictionary<string, string>>();
        }
        foreach (KeyValuePair<string, string> attribute in attributes.Where(item => item.Key != ".id"))
        {
            rows = rows.Where(row => !row.ContainsKey(attribute.Key) || row[attribute.Key] == attribute.Value);
        }
        return rows.Select(row => Row(row.Where(field => !attributes.ContainsKey(field.Key)).ToDictionary())).Append(Done()).ToList();
    }

    private List<Dictionary<string, string>> FileRows()
    {
        if (FilesFolder == null || !Directory.Exists(FilesFolder))
        {
            return new List<Dictionary<string, string>>();
        }
        return Directory.EnumerateFileSystemEntries(FilesFolder, "*", SearchOption.AllDirectories)
            .OrderBy(entry => entry, StringComparer.Ordinal)
            .Select((entry, index) => new Dictionary<string, string>
            {
                [".id"] = "*" + (index + 1).ToString("X", CultureInfo.InvariantCulture),
                ["name"] = Path.GetRelativePath(FilesFolder, entry).Replace(Path.DirectorySeparatorChar, '/'),
                ["type"] = Directory.Exists(entry) ? "directory" : "file",
                ["size"] = Directory.Exists(entry) ? "0" : new FileInfo(entry).Length.ToString(CultureInfo.InvariantCulture),
                ["creation-time"] = File.GetLastWriteTime(entry).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
            })
            .ToList();
    }

    private string Uptime()
    {
        TimeSpan uptime = DateTime.UtcNow - _startTime;
        // This stub always writes days, hours, minutes and seconds, e.g. 0d0h5m3s, and keeps days
        // past seven in the day count. RouterOS counts weeks and leaves out zero parts, as in
        // 1w2d3h4m5s.
        return $"{(int)uptime.TotalDays}d{uptime.Hours}h{uptime.Minutes}m{uptime.Seconds}s";
    }

    private static Dictionary<string, string> Fields(List<string> sentence, char prefix)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (string word in sentence.Skip(1).Where(item => item.Length > 1 && item[0] == prefix))
        {
            int separator = word.IndexOf('=', 1);
            if (separator > 0)
            {
                fields[word.Substring(1, separator - 1)] = word.Substring(separator + 1);
            }
        }
        return fields;
    }

    private static List<string> Row(Dictionary<string, string> row)
    {
        return new[] { "!re" }.Concat(row.Select(field => "=" + field.Key + "=" + field.Value)).ToList();
    }

    private static List<string> Done()
    {
        return new List<string> { "!done" };
    }

    private static IEnumerable<List<string>> Trap(string message)
    {
        return new[] { new List<string> { "!trap", "=message=" + message }, Done() };
    }
}
