/*
 * Builds BandwidthSettings for a simple queue from either its LimitAt or its MaxLimit value,
 * creating a new object on each call, so the two results are independent.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Extensions
{
    public static class MKQueueSimpleExtensions
    {
        public static BandwidthSettings GetLimitAtSettings(this MKQueueSimple thisItem)
        {
            var result = new BandwidthSettings(thisItem.LimitAt);
            return result;
        }
        public static BandwidthSettings GetMaxLimitSettings(this MKQueueSimple thisItem)
        {
            var result = new BandwidthSettings(thisItem.MaxLimit);
            return result;
        }
    }
}
