// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net;

public class TikConnectionCommCallbackEventArgs : EventArgs
{
    public string Word { get; }

    public TikConnectionCommCallbackEventArgs(string word)
    {
        Word = word;
    }
}
