/*
 * Request body that sets a new SSID for one configuration, read from the JSON fields
 * configurationId and ssid.
 */
using System.Text.Json.Serialization;

namespace Prireto.Integration.Mikrotik.Domain.Request;

public class SSIDUpdateRequest
{
    [JsonPropertyName("configurationId")]
    public long ConfigurationId { get; set; } = 0;
    
    [JsonPropertyName("ssid")]
    public string SSID { get; set; } = string.Empty;
}
