/*
 * Appends every service in a batch to an existing list in batch order; a null batch leaves the
 * list as it was, and duplicates are kept.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKServiceListExtensions
    {
        public static void Add(this IList<MKService> thisList, IList<MKService> additions)
        {
            if (additions != null)
            {
                foreach (var item in additions)
                {
                    thisList.Add(item);
                }
            }
        }
    }
}
