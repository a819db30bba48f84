/*
 * Appends every interface in a batch to the end of an existing list in order; a null batch adds
 * nothing and no duplicate check is made.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKInterfaceListExtensions
    {
        public static void Add(this IList<MKInterface> thisList,
            IList<MKInterface> additions)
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
