/*
 * Wraps each tik4net log entry in an MKLog, one per entry, and returns them as a new list in
 * source order.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects;

namespace Prireto.Integration.Mikrotik.Extensions
{
    internal static class LogListExtensions
    {
        public static IList<MKLog> ToMKLogList(this IList<Log> thisList)
        {
            var result = thisList.Select(item => new MKLog(item)).ToList();
            return result;
        }
    }
}
