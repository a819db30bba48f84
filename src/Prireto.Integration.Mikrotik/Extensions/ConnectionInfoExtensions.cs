/*
 * Copies a ping result's status, success flag, error message, online flag and round-trip time onto
 * a main-router connection record.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class ConnectionInfoExtensions
    {
        public static void UpdateFrom(this MainRouterConnectionInfo thisItem, PingResult pingResult)
        {
            thisItem.IPStatus = pingResult.IPStatus;
            thisItem.Success = pingResult.Success;
            thisItem.ErrorMessage = pingResult.ErrorMessage;
            thisItem.Online = pingResult.Online;
            // Ping holds Success as text, "Success" or "Failed", via ToPingString.
            thisItem.Ping = pingResult.Success.ToPingString();
            thisItem.PingRoundtripTime = pingResult.RoundtripTime;
        }
    }
}
