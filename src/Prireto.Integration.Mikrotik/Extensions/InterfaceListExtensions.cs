/*
 * Converts tik4net interfaces to MKInterface wrappers, one per item, in a new list that keeps the
 * source order; the input list is not modified.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects.Interface;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class InterfaceListExtensions
    {
        public static IList<MKInterface> ToMKInterfaces(this IList<Interface> thisList)
        {
            var result = thisList.Select(item => new MKInterface(item)).ToList();
            return result;
        }
    }
}
