/*
 * Gives whole percentages from counts and megabytes (1024 × 1024 bytes) from byte counts.
 */
namespace Prireto.Common.Core.Extensions;

public static class NumberExtensions
{
    public static int ToPercentage(this int current, int total)
    {
        if (total <= 0)
        {
            return 0;
        }

        // The division truncates: 2 of 3 gives 66.
        return current * 100 / total;
    }

    public static double BytesToMegabytes(this long bytes)
    {
        return bytes / 1024d / 1024d;
    }
}
