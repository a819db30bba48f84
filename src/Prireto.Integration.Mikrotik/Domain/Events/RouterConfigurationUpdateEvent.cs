/*
 * Event payload carrying the RouterConfiguration given at construction. The property cannot be
 * reassigned afterwards.
 */
namespace Prireto.Integration.Mikrotik.Domain.Events;

public class RouterConfigurationUpdateEvent
{
    public RouterConfiguration Configuration { get; private set; }
    public RouterConfigurationUpdateEvent(RouterConfiguration routerConfiguration)
    {
        this.Configuration = routerConfiguration;
    }
}
