// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Api;

/// <summary>A command: the path word, then its parameters as "?name=value" queries for ".../print", else as "=name=value" attributes.</summary>
public class ApiCommand : ITikCommand
{
    private readonly ApiConnection _connection;
    private readonly string _commandText;
    private readonly ITikCommandParameter[] _parameters;

    public ApiCommand(ApiConnection connection, string commandText, ITikCommandParameter[] parameters)
    {
        _connection = connection;
        _commandText = commandText;
        _parameters = parameters;
    }

    public string ExecuteScalar()
    {
        (List<ITikReSentence> rows, string? ret) = Execute();
        if (ret != null)
        {
            return ret;
        }
        return rows.Select(row => row.Words.FirstOrDefault(word => word.Key != ".id").Value).FirstOrDefault() ?? string.Empty;
    }

    public IEnumerable<ITikReSentence> ExecuteList()
    {
        return Execute().Rows;
    }

    // the rows up to "!done": the router stand-in answers monitor and info commands once
    public IEnumerable<ITikReSentence> ExecuteListWithDuration(int durationSec)
    {
        return Execute().Rows;
    }

    public void ExecuteNonQuery()
    {
        Execute();
    }

    private (List<ITikReSentence> Rows, string? Ret) Execute()
    {
        string prefix = _commandText.EndsWith("/print") ? "?" : "=";
        return _connection.Execute(_commandText, _parameters.Select(parameter => prefix + parameter.Name + "=" + parameter.Value));
    }
}
