/*
 * Implements IRouterConfigurationInfoProvider by delegating to MikrotikSettingsHelper. When
 * loading router configurations, it fills in the client-router port, credentials and backup ports
 * from the connection settings. Saves and loads of filtered configurations pass straight through.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Interfaces;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Providers
{
    public class RouterConfigurationInfoProvider : IRouterConfigurationInfoProvider
    {
        #region IRouterConfigurationInfoProvider Members
        /// <summary>
        /// Connection settings are re-read on every call. Credentials always overwrite any stored
        /// in the file, while the port is replaced only when it is 0.
        /// </summary>
        public IList<RouterConfiguration> GetRouterConfigurations()
        {
            var result = MikrotikSettingsHelper.GetRouterConfigurations();
            var connectionInfoSettings = MikrotikSettingsHelper.GetConnectionInfoSettings();
            foreach (var c in result)
            {
                if (c.Port == 0)
                {
                    c.Port = connectionInfoSettings.ClientRouterPort;
                }
                c.UserName = connectionInfoSettings.ClientRouterUserName;
                c.Password = connectionInfoSettings.ClientRouterPassword;
                // Backup ports are appended to whatever BackupPorts already holds, skipping the
                // router's own port. Example: port 0 becomes 8728 from settings, and backup ports
                // 8728,8729 add only 8729.
                foreach (var p in connectionInfoSettings.ClientRouterBackupPorts)
                {
                    if (p != c.Port)
                    {
                        c.BackupPorts.Add(p);
                    }
                }
            }

            return result;
        }

        public void SaveRouterConfigurations(IList<RouterConfiguration> configurations)
        {
            MikrotikSettingsHelper.SaveRouterConfigurations(configurations);
        }

        public IList<FilteredRouterConfiguration> GetFilteredRouterConfigurations()
        {
            var result = MikrotikSettingsHelper.GetFilteredRouterConfigurations();
            return result;
        }

        public void SaveFilteredRouterConfigurations(IList<FilteredRouterConfiguration> configurations)
        {
            MikrotikSettingsHelper.SaveFilteredRouterConfigurations(configurations);
        }
        #endregion
    }
}
