/*
 * Upload and download amounts for a period. TotalPerPeriod is their sum, computed on each read:
 * for example, 1.5 and 2.25 give 3.75.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class RouterDataUsage
{
    public double Upload { get; set; }
    public double Download { get; set; }

    public double TotalPerPeriod
    {
        get
        {
            return this.GetTotal();
        }
    }

    private double GetTotal()
    {
        return this.Upload + this.Download;
    }
}
