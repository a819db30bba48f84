/*
 * Request body naming the configuration to reboot, read from the JSON field configurationId.
 */
using System.Text.Json.Serialization;

namespace Prireto.Integration.Mikrotik.Domain.Request;

public class RebootRequest
{
    [JsonPropertyName("configurationId")]
    public long ConfigurationId { get; set; } = 0;
}
