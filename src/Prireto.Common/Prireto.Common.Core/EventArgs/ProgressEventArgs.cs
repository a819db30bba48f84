/*
 * Event data for a progress report: a percentage and a message, which defaults to empty.
 */
namespace Prireto.Common.Core.EventArgs;

public class ProgressEventArgs : System.EventArgs
{
    public int Percentage { get; }
    public string Message { get; }

    public ProgressEventArgs(int percentage, string message = "")
    {
        this.Percentage = percentage;
        this.Message = message;
    }
}
