/*
 * Converts tik4net wireless interfaces to MKInterfaceWireless wrappers, one per item, collected
 * into a new list in the same order as the input.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects.Interface;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class InterfaceWirelessListExtensions
    {
        public static IList<MKInterfaceWireless> ToMKInterfaceWirelessList(this IList<InterfaceWireless> thisList)
        {
            var result = thisList.Select(item => new MKInterfaceWireless(item)).ToList();
            return result;
        }
    }
}
