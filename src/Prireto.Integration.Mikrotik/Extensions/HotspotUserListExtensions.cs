/*
 * Wraps each tik4net hotspot user in an MKHotspotUser and returns a new list in the same order;
 * empty input gives an empty list.
 */
using Prireto.Integration.Mikrotik.Domain;
using tik4net.Objects.Ip.Hotspot;
using System.Collections.Generic;
using System.Linq;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class HotspotUserListExtensions
    {
        public static IList<MKHotspotUser> ToMKHotspotUsers(this IList<HotspotUser> thisList)
        {
            var result = thisList.Select(item => new MKHotspotUser(item)).ToList();
            return result;
        }
    }
}
