/*
 * Appends each hotspot user profile from a batch to the target list, keeping batch order; a null
 * batch is skipped and duplicates are not removed.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKHotspotUserProfileListExtensions
    {
        public static void Add(this IList<MKHotspotUserProfile> thisList,
            IList<MKHotspotUserProfile> additions)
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
