/*
 * Base for settings readers: RetrieveSettings asks the subclass, through GetSettingsRetrieved,
 * whether it already holds its settings, and if it does not, logs and calls
 * RetrieveSettingsConcrete. RetrieveSettingsConcrete can read sections of appsettings.json with
 * GetSectionConcrete.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Prireto.Common.Core.Configuration;

public abstract class SettingsProviderBase
{
    private readonly ILogger<SettingsProviderBase> _logger;

    protected SettingsProviderBase(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<SettingsProviderBase>();
    }

    // reads the settings once: later calls keep what was read
    protected void RetrieveSettings()
    {
        if (GetSettingsRetrieved())
        {
            return;
        }

        _logger.LogInformation("Retrieving settings for {provider}", GetType().Name);
        RetrieveSettingsConcrete();
    }

    protected IConfigurationSection GetSectionConcrete(string sectionName)
    {
        // The configuration is built anew on each call, and a missing section comes back empty
        // rather than null.
        return ConfigurationHelper.Get().GetSection(sectionName);
    }

    protected abstract void RetrieveSettingsConcrete();

    protected abstract bool GetSettingsRetrieved();
}
