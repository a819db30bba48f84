/*
 * Wraps each tik4net simple queue in an MKQueueSimple and returns them as a new list in input
 * order.
 */
using Prireto.Integration.Mikrotik.Domain;
using System.Collections.Generic;
using System.Linq;
using tik4net.Objects.Queue;

namespace Prireto.Integration.Mikrotik.Extensions;

internal static class QueueSimpleListExtensions
{
    public static IList<MKQueueSimple> ToMKQueueSimpleList(this IList<QueueSimple> thisList)
    {
        return thisList.Select(item => new MKQueueSimple(item)).ToList();
    }
}
