/*
 * Turns a list of tik4net wireless security profiles into a new list of MKWirelessSecurityProfile,
 * one per item in the same order.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects.Interface.Wireless;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class WirelessSecurityProfileListExtensions
    {
        public static IList<MKWirelessSecurityProfile> ToMKWirelessSecurityProfiles(this IList<WirelessSecurityProfile> thisList)
        {
            // An empty list gives an empty list; a null list makes Select throw
            // ArgumentNullException.
            var result = thisList.Select(item => new MKWirelessSecurityProfile(item)).ToList();
            return result;
        }
    }
}
