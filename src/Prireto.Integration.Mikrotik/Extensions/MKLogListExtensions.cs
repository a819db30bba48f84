/*
 * Appends a batch of log entries to an existing list in order; a null batch is ignored, and
 * duplicates are kept.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKLogListExtensions
    {
        public static void Add(this IList<MKLog> thisList,
            IList<MKLog> additions)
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
