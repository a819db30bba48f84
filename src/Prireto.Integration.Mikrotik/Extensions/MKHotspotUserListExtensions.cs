/*
 * Appends each hotspot user from a batch to the end of the target list in order; passing null for
 * the batch adds nothing.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKHotspotUserListExtensions
    {
        public static void Add(this IList<MKHotspotUser> thisList,
            IList<MKHotspotUser> additions)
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
