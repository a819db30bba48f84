/*
 * Loads the router connection settings from the "AWS_CHR_Connection" configuration section and
 * hands them out only after checking that they exist and pass their own validity check. Get calls
 * the inherited RetrieveSettings first, and then inspects the result, which is stored in a static
 * field and so is shared by every instance of the provider. GetSettingsRetrieved reports whether
 * that shared field has been filled. A missing or invalid result is logged and turned into a
 * CoreConfigurationException, so callers never receive null or settings that fail IsValid.
 */
using Prireto.Common.Core.Configuration;
using Prireto.Common.Core.Exceptions;
using Prireto.Common.Core.Extensions;
using Prireto.Integration.Mikrotik.Aws;
using Prireto.Integration.Mikrotik.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Prireto.Integration.Mikrotik.Providers;

public class AwsChrConnectionSettingsProvider : SettingsProviderBase, IAwsChrConnectionSettingsProvider
{
    /// <summary>
    /// Static, so one retrieval serves all instances. Nothing in this class clears it once it is
    /// set.
    /// </summary>
    private static AwsChrConnectionSettings? _awsChrConnectionSettings;

    private readonly ILogger<AwsChrConnectionSettingsProvider> _logger;

    public AwsChrConnectionSettingsProvider(ILoggerFactory loggerFactory) : base(loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<AwsChrConnectionSettingsProvider>();
    }

    public AwsChrConnectionSettings Get()
    {
        RetrieveSettings();

        // Null here means the retrieval left the shared field unset.
        if (_awsChrConnectionSettings == null)
        {
            _logger.LogError("AwsChrConnectionSettings not provided in appsettings.json");

            throw new CoreConfigurationException("AwsChrConnectionSettings not provided in appsettings.json");
        }

        // A non-null object can still fail validation. It is logged whole before throwing.
        if (!_awsChrConnectionSettings.IsValid())
        {
            _logger.LogError("AwsChrConnectionSettings is invalid: {AwsChrConnectionSettings}",
                _awsChrConnectionSettings);

            throw new CoreConfigurationException("AwsChrConnectionSettings provided in appsettings.json are invalid");
        }

        return _awsChrConnectionSettings;
    }

    protected override void RetrieveSettingsConcrete()
    {
        var section = GetSectionConcrete("AWS_CHR_Connection");

        var result = new AwsChrConnectionSettings
        {
            Name = section.GetString("Name"),
            Host = section.GetString("Host"),
            Port = section.GetInteger("Port"),
            UserName = section.GetString("UserName"),
            Password = section.GetString("Password")
        };

        // The object is fully built before it is assigned, so readers see either the previous
        // value or a complete new one.
        _awsChrConnectionSettings = result;
    }

    protected override bool GetSettingsRetrieved()
    {
        return _awsChrConnectionSettings != null;
    }
}
