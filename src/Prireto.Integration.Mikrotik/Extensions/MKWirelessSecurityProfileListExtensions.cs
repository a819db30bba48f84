/*
 * Appends each wireless security profile from a batch to the target list, keeping the batch order;
 * passing null adds nothing, and duplicates are not filtered.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKWirelessSecurityProfileListExtensions
    {
        public static void Add(
            this IList<MKWirelessSecurityProfile> thisList,
            IList<MKWirelessSecurityProfile> additions)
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
