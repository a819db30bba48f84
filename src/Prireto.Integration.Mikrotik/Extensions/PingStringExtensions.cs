/*
 * Maps a ping success flag to the display text "Success" or "Failed".
 */
namespace Prireto.Integration.Mikrotik.Extensions
{
    public static class PingStringExtensions
    {
        public static string ToPingString(this bool ping)
        {
            var result = ping ? "Success" : "Failed";
            return result;
        }

    }
}
