/*
 * Full router snapshot that adds files, logs, hotspot profiles, services and security profiles to
 * RouterInfoBase. API availability comes from a flag, and SFTP availability comes from the service
 * list.
 */
using System.Linq;
using Prireto.Integration.Mikrotik.Domain.Base;

namespace Prireto.Integration.Mikrotik.Domain;

public class RouterInfo : RouterInfoBase
{
    public IList<MKFile> Files { get; } = new List<MKFile>();
    public IList<MKLog> Logs { get; } = new List<MKLog>();
    public IList<MKHotspotUserProfile> HotspotUserProfiles { get; } = new List<MKHotspotUserProfile>();
    public bool ApiNotEnabledError { get; set; }
    /// <summary>
    /// True unless ApiNotEnabledError was set. It never looks at Services.
    /// </summary>
    public bool ApiEnabled
    {
        get
        {
            return !this.ApiNotEnabledError;
        }
    }
    public bool HasSocketException { get; set; }
    public bool BackupPortUsed { get; set; }
    public IList<MKService> Services { get; } = new List<MKService>();
    public IList<MKWirelessSecurityProfile> WirelessSecurityProfiles { get; } = new List<MKWirelessSecurityProfile>();
    public bool SftpEnabled
    {
        get
        {
            return this.GetSftpEnabled();
        }
    }
    /// <summary>
    /// True only when a service named SSH, in any case, exists and is neither disabled nor invalid.
    /// With no such service the result is false.
    /// </summary>
    private bool GetSftpEnabled()
    {
        bool enabled = false;
        MKService? service = this.Services.FirstOrDefault(item => string.Compare(item.Name, "SSH", StringComparison.InvariantCultureIgnoreCase) == 0);
        if (service != null)
        {
            enabled = service != null && service.Disabled == false && service.Invalid == false;
        }
        return enabled;
    }
}
