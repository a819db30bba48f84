/*
 * Builds a new BandwidthSettings from a hotspot user profile's RateLimit value on every call.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Extensions
{
    public static class MKHotspotUserProfileExtensions
    {
        public static BandwidthSettings GetBandwidthSettings(this MKHotspotUserProfile thisItem)
        {
            var result = new BandwidthSettings(thisItem.RateLimit);
            return result;
        }
    }
}
