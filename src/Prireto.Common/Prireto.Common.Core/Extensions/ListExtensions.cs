/*
 * Appends every integer of one list to another, keeping their order.
 */
namespace Prireto.Common.Core.Extensions;

public static class ListExtensions
{
    public static void Add(this IList<int> thisList, IList<int> additions)
    {
        foreach (int item in additions)
        {
            thisList.Add(item);
        }
    }
}
