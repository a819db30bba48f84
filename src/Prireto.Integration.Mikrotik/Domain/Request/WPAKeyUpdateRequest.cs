/*
 * Request body carrying new WPA and WPA2 keys for one configuration. Both keys default to empty
 * and map to wpaKey and wpa2Key in JSON.
 */
using System.Text.Json.Serialization;

namespace Prireto.Integration.Mikrotik.Domain.Request;

public class WPAKeyUpdateRequest
{
    [JsonPropertyName("configurationId")]
    public long ConfigurationId { get; set; } = 0;

    [JsonPropertyName("wpaKey")]
    public string WPAKey { get; set; } = string.Empty;

    [JsonPropertyName("wpa2Key")]
    public string WPA2Key { get; set; } = string.Empty;
}
