/*
 * Loads and saves the list of router configurations and, separately, the list of filtered router
 * configurations. Each getter is paired with a save method that takes the whole list.
 */
using System.Collections.Generic;
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces
{
    public interface IRouterConfigurationInfoProvider
    {
        IList<RouterConfiguration> GetRouterConfigurations();

        void SaveRouterConfigurations(IList<RouterConfiguration> configurations);

        IList<FilteredRouterConfiguration> GetFilteredRouterConfigurations();

        void SaveFilteredRouterConfigurations(IList<FilteredRouterConfiguration> configurations);
    }
}
