/*
 * Converts active PPP sessions from tik4net into MKActiveConnection objects, one per session, in a
 * new list, so the active-connection list helpers can add to or filter them.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects.Ppp;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class PppActiveListExtensions
    {
        public static IList<MKActiveConnection> ToMKActiveConnections(this IList<PppActive> thisList)
        {
            var result = thisList.Select(item => new MKActiveConnection(item)).ToList();
            return result;
        }
    }
}
