/*
 * Names the security profile to change and the new WPA and WPA2 keys to put on it, with every
 * value held as text.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class WPAKeysUpdateSettings
{
    public string SecurityProfileId { get; set; } = string.Empty;
    public string WPAKey { get; set; } = string.Empty;
    public string WPA2Key { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.SecurityProfileId)}: {this.SecurityProfileId}, {nameof(this.WPAKey)}: {this.WPAKey}, {nameof(this.WPA2Key)}: {this.WPA2Key}";
    }
}
