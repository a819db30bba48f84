/*
 * Wraps a tik4net SystemResource in the program's MKSystemResource type through its constructor.
 */
using Prireto.Integration.Mikrotik.Domain;
using tik4net.Objects.System;

namespace Prireto.Integration.Mikrotik.Extensions;

internal static class SystemResourceExtensions
{
    public static MKSystemResource ToMKSystemResource(this SystemResource thisItem)
    {
        return new MKSystemResource(thisItem);
    }
}
