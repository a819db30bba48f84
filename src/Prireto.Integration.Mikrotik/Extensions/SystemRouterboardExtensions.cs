/*
 * Wraps a tik4net SystemRouterboard in the program's MKSystemRouterboard type through its
 * constructor.
 */
using Prireto.Integration.Mikrotik.Domain;
using tik4net.Objects.System;

namespace Prireto.Integration.Mikrotik.Extensions;

internal static class SystemRouterBoardExtensions
{
    public static MKSystemRouterboard ToMKSystemRouterBoard(this SystemRouterboard thisItem)
    {
        return new MKSystemRouterboard(thisItem);
    }
}
