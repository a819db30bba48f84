// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net;

public interface ITikCommand
{
    string ExecuteScalar();
    IEnumerable<ITikReSentence> ExecuteList();
    IEnumerable<ITikReSentence> ExecuteListWithDuration(int durationSec);
    void ExecuteNonQuery();
}
