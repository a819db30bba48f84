/*
 * Request body with new upload and download rates for one configuration. The rates stay as text,
 * exactly as received in uploadRate and downloadRate.
 */
using System.Text.Json.Serialization;

namespace Prireto.Integration.Mikrotik.Domain.Request;

public class WiFiBandwithUpdateRequest
{
    [JsonPropertyName("configurationId")]
    public long ConfigurationId { get; set; } = 0;

    [JsonPropertyName("uploadRate")]
    public string UploadRate { get; set; } = string.Empty;

    [JsonPropertyName("downloadRate")]
    public string DownloadRate { get; set; } = string.Empty;
}
