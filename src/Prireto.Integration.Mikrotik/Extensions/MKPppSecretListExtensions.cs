/*
 * Appends every PPP secret in a batch to the target list in the same order; a null batch adds
 * nothing and duplicates stay.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class MKPppSecretListExtensions
    {
        public static void Add(this IList<MKPppSecret> thisList,
            IList<MKPppSecret> additions)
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
