/*
 * Keeps a list of router configurations in line with filters and with the router's current active
 * connections, editing the list in place. FilterOut drops the entries that the filter set accepts.
 * UpdateFromActiveConnections matches connections to entries by IP address, marks them connected
 * or adds them, and then disconnects entries no longer listed. It returns whether anything
 * changed.
 */
using Prireto.Integration.Mikrotik.Domain;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prireto.Integration.Mikrotik.Extensions;

public static class RouterConfigurationListExtensions
{
    public static void FilterOut(this IList<Domain.RouterConfiguration> thisList, IList<FilteredRouterConfiguration> filteredConfigurations)
    {
        int originalCount = thisList.Count;
        // Walks backwards so that RemoveAt does not shift the indices of entries not yet visited.
        for (int i = thisList.Count - 1; i >= 0; i--)
        {
            Domain.RouterConfiguration configuration = thisList[i];
            if (filteredConfigurations.ConformsToFilter(configuration))
            {
                thisList.RemoveAt(i);
            }
        }
        Log.Logger.Information("RouterConfigurationListExtensions.FilterOut -> thisList.Count = [{configCount}], filterCount=[{filterCount}], OriginalCount=[{originalCount}]", thisList.Count, filteredConfigurations.Count, originalCount);
    }

    public static bool UpdateFromActiveConnections(this IList<Domain.RouterConfiguration> thisList, IList<MKActiveConnection> activeConnections)
    {
        bool diff = false;
        int originalCount = thisList.Count;
        foreach (MKActiveConnection activeConnection in activeConnections)
        {
            // Matching uses exact IP address equality; if several entries share an address, only
            // the first one is updated.
            Domain.RouterConfiguration? existing = thisList.FirstOrDefault(item => item.IpAddress == activeConnection.Address);
            if (existing != null)
            {
                // Counts as a change only when the entry was previously disconnected.
                diff |= !existing.Connected;
                existing.Connected = true;
                // Names that differ only in letter case count as equal and are not overwritten.
                if (string.Compare(existing.Name, activeConnection.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    existing.Name = activeConnection.Name;
                    diff = true;
                }
            }
            else
            {
                // An unknown address becomes a new entry with the API disabled; adding is allowed
                // here because the loop enumerates activeConnections, not thisList.
                Domain.RouterConfiguration configuration = new Domain.RouterConfiguration
                {
                    Name = activeConnection.Name,
                    IpAddress = activeConnection.Address,
                    ApiEnabled = false,
                    Connected = true
                };
                thisList.Add(configuration);
                diff = true;
            }
        }
        // Every entry updated or added above has a matching connection, so this pass disconnects
        // only stale entries, for example a router that has dropped off since the last call.
        foreach (Domain.RouterConfiguration vehicleConfiguration in thisList)
        {
            if (vehicleConfiguration.Connected)
            {
                MKActiveConnection? found = activeConnections.FirstOrDefault(item => vehicleConfiguration.IpAddress == item.Address);
                if (found == null)
                {
                    vehicleConfiguration.Connected = false;
                    diff = true;
                }
            }
        }
        Log.Logger.Information("RouterConfigurationListExtensions.UpdateFromActiveConnections -> thisList.Count = [{configCount}], activeConnectionCount = [{activeCount}], OriginalCount=[{originalCount}]", thisList.Count, activeConnections.Count, originalCount);
        // True if any entry was added, renamed, connected or disconnected.
        return diff;
    }
}
