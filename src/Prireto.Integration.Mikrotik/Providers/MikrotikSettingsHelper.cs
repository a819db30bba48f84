/*
 * Reads connection settings from application configuration, then loads and saves two JSON lists,
 * router configurations and filtered router configurations, kept in a Configuration folder under
 * the working directory. Connection settings come from a section named after
 * Application:ConnectionName. Both file paths are rebuilt on every call from the current
 * directory, after several bin\Debug output folder names are passed through CleanCurrentDir.
 * Loading never throws: a missing file, a JSON null, or a read or parse error yields an empty
 * list. Saving sorts by name, writes indented JSON and rethrows any failure as
 * CoreConfigurationException.
 */
using Prireto.Common.Core.Configuration;
using Prireto.Common.Core.Extensions;
using Prireto.Common.Core.Utils;
using Prireto.Common.Core.Exceptions;
using Prireto.Integration.Mikrotik.Domain;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Serilog;

namespace Prireto.Integration.Mikrotik.Providers
{
    public static class MikrotikSettingsHelper
    {
        /// <summary>
        /// File names only; GetConfigurationDirectory supplies the folder, and both files share it.
        /// </summary>
        private const string RouterConfigurationsJsonFileName = "RouterConfigurations.json";
        private const string FilteredRouterConfigurationsJsonFileName = "FilteredRouterConfigurations.json";

        #region Public Methods

        /// <summary>
        /// Returns an empty ConnectionInfoSettings when no connection name is configured. Example:
        /// ConnectionName "Office" reads every key from section "ConnectionInfo.Office".
        /// </summary>
        public static ConnectionInfoSettings GetConnectionInfoSettings()
        {
            var config = ConfigurationHelper.Get();
            var connectionName = config.GetString("Application:ConnectionName");
            if (string.IsNullOrEmpty(connectionName))
                return new ConnectionInfoSettings();
            var connectionInfoSectionName = "ConnectionInfo." + connectionName;
            var section = config.GetSection(connectionInfoSectionName);
            if (section == null)
                return new ConnectionInfoSettings();
            var result = new ConnectionInfoSettings
            {
                ConnectionName = section.GetString("ConnectionName"),
                MainRouter = section.GetString("MainRouter"),
                MainRouterPort = section.GetInteger("MainRouterPort"),
                MainRouterUserName = section.GetString("MainRouterUserName"),
                MainRouterPassword = section.GetString("MainRouterPassword"),
                ClientRouterPort = section.GetInteger("ClientRouterPort"),
                ClientRouterUserName = section.GetString("ClientRouterUserName"),
                ClientRouterPassword = section.GetString("ClientRouterPassword")
            };
            // Backup ports are a comma-separated string; for example "8729,8730" appends 8729 and
            // then 8730 to result.ClientRouterBackupPorts. An empty or missing value adds none.
            var clientRouterBackupPorts = section.GetString("ClientRouterBackupPorts");
            if (!string.IsNullOrEmpty(clientRouterBackupPorts))
            {
                var backupPorts = clientRouterBackupPorts.ToListOfInt(",");
                foreach (var p in backupPorts)
                {
                    result.ClientRouterBackupPorts.Add(p);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the folder that holds the JSON files: the working directory with a trailing
        /// delimiter, cleaned of each listed Debug output folder, with "Configuration\" appended.
        /// </summary>
        internal static string GetConfigurationDirectory()
        {
            var currentDirectory = FileHelper.EnsureTrailingDelimiter(Directory.GetCurrentDirectory());
            // Each call receives the output of the one before, so the suffixes are applied one
            // after another.
            currentDirectory = ConfigurationHelper.CleanCurrentDir(currentDirectory, @"bin\Debug\net7.0-windows\");
            currentDirectory = ConfigurationHelper.CleanCurrentDir(currentDirectory, @"bin\Debug\net7.0\");
            currentDirectory = ConfigurationHelper.CleanCurrentDir(currentDirectory, @"bin\Debug\net8.0-windows\");
            currentDirectory = ConfigurationHelper.CleanCurrentDir(currentDirectory, @"bin\Debug\net8.0-windows8.0\");
            currentDirectory = ConfigurationHelper.CleanCurrentDir(currentDirectory, @"bin\Debug\net8.0\");
            return FileHelper.EnsureTrailingDelimiter(currentDirectory) + "Configuration\\";
        }

        /// <summary>
        /// Full path of FilteredRouterConfigurations.json in the configuration folder, recomputed
        /// on each call so it follows the current working directory.
        /// </summary>
        internal static string GetFullFilteredRouterConfigurationsJsonFileName()
        {
            var configDirectory = GetConfigurationDirectory();
            var result = FileHelper.EnsureTrailingDelimiter(configDirectory) + FilteredRouterConfigurationsJsonFileName;
            return result;
        }

        /// <summary>
        /// Full path of RouterConfigurations.json, built the same way as the filtered file's path.
        /// </summary>
        internal static string GetFullRouterConfigurationsJsonFileName()
        {
            var configDirectory = GetConfigurationDirectory();
            var result = FileHelper.EnsureTrailingDelimiter(configDirectory) + RouterConfigurationsJsonFileName;
            return result;
        }
        /// <summary>
        /// Returns an empty list, not null, when the file is absent, so callers can iterate without
        /// a null check.
        /// </summary>
        public static IList<FilteredRouterConfiguration> GetFilteredRouterConfigurations()
        {
            var fileName = GetFullFilteredRouterConfigurationsJsonFileName();
            if (File.Exists(fileName))
            {
                return DoGetFilteredRouterConfigurationsFromJson(fileName);
            }

            return new List<FilteredRouterConfiguration>();
        }

        /// <summary>
        /// A missing file gives an empty list; otherwise the JSON loader's result is returned as
        /// is.
        /// </summary>
        public static IList<RouterConfiguration> GetRouterConfigurations()
        {
            var fileName = GetFullRouterConfigurationsJsonFileName();
            if (File.Exists(fileName))
            {
                return DoGetRouterConfigurationsFromJson(fileName);
            }

            return new List<RouterConfiguration>();
        }

        /// <summary>
        /// Deserializes the whole file with Newtonsoft.Json into a list and copies it into a new
        /// List. A JSON null gives an empty result. Any read or parse exception is logged and
        /// swallowed, also leaving the result empty.
        /// </summary>
        private static IList<FilteredRouterConfiguration> DoGetFilteredRouterConfigurationsFromJson(string fileName)
        {
            var result = new List<FilteredRouterConfiguration>();
            try
            {
                var text = File.ReadAllText(fileName);
                var files = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<FilteredRouterConfiguration>>(text);
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        result.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "Failed Getting FilteredVehicleConfigurations");
            }
            // Logged after a caught failure as well, so a count of 0 follows the error entry.
            Log.Logger.Information("Loaded [{vehicleCount}] VehicleConfigurations from Json file [{jsonFileName}].", result.Count, fileName);
            return result;
        }

        /// <summary>
        /// Same load path as the filtered variant: the file is read, Newtonsoft deserializes it,
        /// items are copied into a new List, and errors are logged and give an empty result.
        /// </summary>
        private static IList<RouterConfiguration> DoGetRouterConfigurationsFromJson(string fileName)
        {
            var result = new List<RouterConfiguration>();
            try
            {
                var text = File.ReadAllText(fileName);
                var files = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<RouterConfiguration>>(text);
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        result.Add(file);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "Failed Getting VehicleConfigurations");
            }
            Log.Logger.Information("Loaded [{vehicleCount}] VehicleConfigurations from Json file [{jsonFileName}].", result.Count, fileName);
            return result;
        }

        /// <summary>
        /// Writes indented JSON through FileHelper.CreateFile and then checks that the file exists.
        /// Any failure, including that check's own exception, is caught, logged and rethrown as a
        /// CoreConfigurationException that wraps the cause.
        /// </summary>
        public static void SaveFilteredRouterConfigurations(IList<FilteredRouterConfiguration> configurations)
        {
            // OrderBy runs before the try, so a null list throws ArgumentNullException outside the
            // handler. The sort is stable, so equal names keep their input order.
            var sortedConfigurations = configurations.OrderBy(v => v.Name).ToList();
            var fileName = GetFullFilteredRouterConfigurationsJsonFileName();
            try
            {
                var content = Newtonsoft.Json.JsonConvert.SerializeObject(sortedConfigurations, Newtonsoft.Json.Formatting.Indented);
                FileHelper.CreateFile(fileName, content);
                // Existence is the only check after writing; the content is not read back.
                if (!File.Exists(fileName))
                {
                    throw new CoreConfigurationException($"Failed to save FilteredRouterConfiguration File to [{fileName}]");
                }
            }
            catch (Exception ex)
            {
                var message = $"Error Saving FilteredRouterConfiguration File to [{fileName}] ";
                Log.Logger.Error(ex, "Error Saving FilteredRouterConfiguration File to [{fileName}] ", fileName);
                throw new CoreConfigurationException(message, ex);
            }
        }

        /// <summary>
        /// Works like SaveFilteredRouterConfigurations for router configurations: the same name
        /// sort, indented JSON, existence check, and wrapping of failures in
        /// CoreConfigurationException.
        /// </summary>
        public static void SaveRouterConfigurations(IList<RouterConfiguration> routerConfigurations)
        {
            var sortedConfigurations = routerConfigurations.OrderBy(v => v.Name).ToList();
            var fileName = GetFullRouterConfigurationsJsonFileName();
            try
            {
                var content = Newtonsoft.Json.JsonConvert.SerializeObject(sortedConfigurations, Newtonsoft.Json.Formatting.Indented);
                FileHelper.CreateFile(fileName, content);
                if (!File.Exists(fileName))
                {
                    throw new CoreConfigurationException($"Failed to save RouterConfiguration File to [{fileName}]");
                }
            }
            catch (Exception ex)
            {
                var message = $"Error Saving RouterConfiguration File to [{fileName}] ";
                Log.Logger.Error(ex, "Error Saving RouterConfiguration File to [{fileName}] ", fileName);
                throw new CoreConfigurationException(message, ex);
            }
        }
        #endregion
    }
}
