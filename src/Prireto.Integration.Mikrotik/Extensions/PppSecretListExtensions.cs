/*
 * Wraps each tik4net PPP secret in an MKPppSecret, building the new list with an explicit loop;
 * order is kept, and empty input gives an empty list.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using tik4net.Objects.Ppp;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class PppSecretListExtensions
    {
        public static IList<MKPppSecret> ToMKPppSecrets(this IList<PppSecret> thisList)
        {
            var result = new List<MKPppSecret>();
            foreach (var item in thisList)
            {
                result.Add(new MKPppSecret(item));
            }
            return result;
        }
    }
}
