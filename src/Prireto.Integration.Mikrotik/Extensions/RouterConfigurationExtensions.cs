/*
 * Turns a stored router configuration into a fresh RouterInfo, and copies router state back into a
 * configuration, either from a probe result or from another configuration. The RouterInfo overload
 * sets HasUpdates only when the API or SFTP flags or the port actually change. It writes the
 * firmware version and the last-active time without setting that flag.
 */
using Prireto.Common.Core.Extensions;
using Prireto.Integration.Mikrotik.Domain;
using System;

namespace Prireto.Integration.Mikrotik.Extensions;

public static class RouterConfigurationExtensions
{
    public static RouterInfo ToRouterInfo(this Domain.RouterConfiguration thisItem)
    {
        // The result starts marked offline, with an empty ping string and an error message.
        RouterInfo result = new RouterInfo
        {
            Name = thisItem.Name,
            Host = thisItem.IpAddress,
            Ping = string.Empty,
            Online = false,
            ErrorMessage = "Main router not online"
        };

        return result;
    }

    public static void UpdateFrom(this Domain.RouterConfiguration thisItem, RouterInfo routerInfo)
    {
        if (routerInfo.ApiEnabled != thisItem.ApiEnabled ||
            routerInfo.SftpEnabled != thisItem.SftpEnabled)
        {
            thisItem.ApiEnabled = routerInfo.ApiEnabled;
            thisItem.SftpEnabled = routerInfo.SftpEnabled;
            thisItem.HasUpdates = true;
        }

        // A differing port is adopted only when the probe reports that the backup port was used;
        // otherwise it is ignored.
        if (routerInfo.BackupPortUsed && thisItem.Port != routerInfo.Port)
        {
            thisItem.Port = routerInfo.Port;
            thisItem.HasUpdates = true;
        }

        if (routerInfo.Routerboard != null)
        {
            thisItem.RouterOsVersion = routerInfo.Routerboard.CurrentFirmware;
        }

        // The timestamp is refreshed only for an online result, so an offline probe keeps the last
        // known active time.
        if (routerInfo.Online)
        {
            thisItem.LastActiveConnectionTime = DateTime.UtcNow.SetKindUtc();
        }
    }

    /// <summary>
    /// Copies connection state only; Name, IpAddress, SftpEnabled, RouterOsVersion and HasUpdates
    /// are not touched here.
    /// </summary>
    public static void UpdateFrom(this Domain.RouterConfiguration thisItem, Domain.RouterConfiguration source)
    {
        thisItem.ApiEnabled = source.ApiEnabled;
        thisItem.Connected = source.Connected;
        thisItem.Port = source.Port;
        thisItem.LastReadTime = source.LastReadTime;
        thisItem.LastActiveConnectionTime = source.LastActiveConnectionTime;
    }
}
