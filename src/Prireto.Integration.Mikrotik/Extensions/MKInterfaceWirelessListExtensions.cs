/*
 * Adds each wireless interface from a batch to the target list in batch order, leaving the list
 * unchanged when the batch is null.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKInterfaceWirelessListExtensions
    {
        public static void Add(this IList<MKInterfaceWireless> thisList,
            IList<MKInterfaceWireless> additions)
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
