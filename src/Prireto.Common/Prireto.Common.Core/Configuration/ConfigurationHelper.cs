using Microsoft.Extensions.Configuration;
using Prireto.Common.Core.Utils;

namespace Prireto.Common.Core.Configuration;

public static class ConfigurationHelper
{
    private const string AppSettingsFileName = "appsettings.json";

    // appsettings.json beside the running program, read anew on each call
    public static IConfiguration Get()
    {
        return new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile(AppSettingsFileName, optional: true, reloadOnChange: false)
            .Build();
    }

    // removes a build output folder (such as bin\Debug\net8.0\) from the end of a directory
    public static string CleanCurrentDir(string currentDirectory, string buildOutputFolder)
    {
        string directory = FileHelper.EnsureTrailingDelimiter(currentDirectory);
        string suffix = FileHelper.EnsureTrailingDelimiter(buildOutputFolder);
        if (directory.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
        {
            return directory.Substring(0, directory.Length - suffix.Length);
        }

        return directory;
    }
}
