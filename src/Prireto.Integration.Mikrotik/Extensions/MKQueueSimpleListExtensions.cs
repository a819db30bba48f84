/*
 * Adds each simple queue from a batch to the end of the target list in order; a null batch is
 * skipped and no duplicate check is made.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKQueueSimpleListExtensions
    {
        public static void Add(this IList<MKQueueSimple> thisList,
            IList<MKQueueSimple> additions)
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
