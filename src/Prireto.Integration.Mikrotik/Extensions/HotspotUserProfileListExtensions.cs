/*
 * Wraps each tik4net hotspot user profile in an MKHotspotUserProfile and returns them as a new
 * list in input order; empty input yields an empty list.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects.Ip.Hotspot;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class HotspotUserProfileListExtensions
    {
        public static IList<MKHotspotUserProfile> ToMKHotspotUserProfileList(this IList<HotspotUserProfile> thisList)
        {
            var result = thisList.Select(item => new MKHotspotUserProfile(item)).ToList();
            return result;
        }
    }
}
