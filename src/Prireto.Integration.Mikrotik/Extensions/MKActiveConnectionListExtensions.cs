/*
 * Appends batches of active connections to a list and removes, in place, those matching any
 * filter, logging the remaining count, filter count and original count.
 */
using Prireto.Integration.Mikrotik.Domain;
using Serilog;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKActiveConnectionListExtensions
    {
        /// <summary>
        /// A null batch is ignored; items are appended in order with no duplicate check.
        /// </summary>
        public static void Add(this IList<MKActiveConnection> thisList,
            IList<MKActiveConnection> additions)
        {
            if (additions != null)
            {
                foreach (var item in additions)
                {
                    thisList.Add(item);
                }
            }
        }

        public static void FilterOut(this IList<MKActiveConnection> thisList, IList<FilteredRouterConfiguration> filteredConfigurations)
        {
            var originalCount = thisList.Count;
            // Walks backwards so RemoveAt never shifts an item not yet visited; a forward loop
            // would skip the element after each removal. Example: 5 items with indexes 1 and 2
            // matching leaves 3.
            for (var i = thisList.Count - 1; i >= 0; i--)
            {
                var item = thisList[i];
                if (filteredConfigurations.ConformsToFilter(item))
                {
                    thisList.RemoveAt(i);
                }
            }
            Log.Logger.Information("MKActiveConnectionListExtensions.FilterOut -> thisList.Count = [{configCount}], filterCount=[{filterCount}], OriginalCount=[{originalCount}]", thisList.Count, filteredConfigurations.Count, originalCount);
        }
    }
}
