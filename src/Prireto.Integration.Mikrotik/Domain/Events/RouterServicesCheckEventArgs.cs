/*
 * Progress data for a run of router service checks: position, total, error count and an optional
 * message. Percentage is recomputed on each read from Current and Total.
 */
using Prireto.Common.Core.Extensions;
namespace Prireto.Integration.Mikrotik.Domain.Events;

public class RouterServicesCheckEventArgs: EventArgs
{
    public int Current { get; }
    public int Total { get; }
    public int ErrorCount { get; }
    public string Message { get; }
    
    public int Percentage { get { return this.GetPercentage(); } }

    public override string ToString()
    {
        return $"{nameof(this.Current)}: {this.Current}, {nameof(this.Total)}: {this.Total}, {nameof(this.ErrorCount)}: {this.ErrorCount}, {nameof(this.Message)}: {this.Message}, {nameof(this.Percentage)}: {this.Percentage}";
    }

    private int GetPercentage()
    {
        // A zero or negative total returns 0 before ToPercentage is reached, so an empty run
        // reports 0 percent.
        if (this.Total <= 0)
        {
            return 0;
        }
        return this.Current.ToPercentage(this.Total);
    }
    public RouterServicesCheckEventArgs(int current, int total, int errorCount, string message = "")
    {
        this.Current = current;
        this.Message = message;
        this.Total = total;
        this.ErrorCount = errorCount;
    }
}
