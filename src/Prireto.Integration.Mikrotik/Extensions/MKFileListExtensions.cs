/*
 * Appends every file in a batch to an existing list in order; a null batch leaves the list
 * unchanged, and duplicates are kept.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKFileListExtensions
    {
        public static void Add(this IList<MKFile> thisList, IList<MKFile> additions)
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
