/*
 * Decides whether a router configuration or an active connection matches any filter in a list,
 * returning true at the first match and false for an empty list. A filter matches by name,
 * compared ignoring case, or by IP address, compared only when the filter's address passes
 * IsValidIpAddress. The active-connection overload also has a substring mode, chosen by a filter
 * whose Memo is exactly "contains".
 */
using Serilog;
using System.Collections.Generic;
using Prireto.Common.Core.Extensions;
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Extensions
{
    public static class FilteredRouterConfigurationListExtensions
    {
        /// <summary>
        /// A filter with both name and address empty never matches. Example: filter name "core"
        /// matches configuration name "CORE", and the loop stops there.
        /// </summary>
        public static bool ConformsToFilter(this IList<FilteredRouterConfiguration> thisList, RouterConfiguration targetConfiguration)
        {
            var result = false;
            foreach (var filter in thisList)
            {
                if (!string.IsNullOrEmpty(filter.Name))
                {
                    if (string.Compare(filter.Name, targetConfiguration.Name, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        result = true;
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(filter.IpAddress))
                {
                    // Partial or malformed filter addresses are skipped, so only a full valid
                    // address can match here.
                    if (filter.IpAddress.IsValidIpAddress())
                    {
                        if (string.Compare(filter.IpAddress, targetConfiguration.IpAddress, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        public static bool ConformsToFilter(this IList<FilteredRouterConfiguration> thisList, MKActiveConnection activeConnection)
        {
            var result = false;
            foreach (var filter in thisList)
            {
                if (filter.Memo.Equals("contains"))
                {
                    if (!string.IsNullOrWhiteSpace(filter.Name))
                    {
                        if (activeConnection.Name.Contains(filter.Name))
                        {
                            result = true;
                            break;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(filter.IpAddress))
                    {
                        if (activeConnection.Address.Contains(filter.IpAddress))
                        {
                            result = true;
                            break;
                        }
                    }
                }

                // Exact checks run for every filter whatever its Memo, so a "contains" filter
                // named "LAB" still matches connection "lab" here, ignoring case.
                if (!string.IsNullOrEmpty(filter.Name))
                {
                    if (string.Compare(filter.Name, activeConnection.Name, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        result = true;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(filter.IpAddress))
                {
                    if (filter.IpAddress.IsValidIpAddress())
                    {
                        if (string.Compare(filter.IpAddress, activeConnection.Address, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
