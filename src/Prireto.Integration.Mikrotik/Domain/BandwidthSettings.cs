namespace Prireto.Integration.Mikrotik.Domain;

// a RouterOS rate limit "rx-rate[/tx-rate] ...": rx is the upload, tx the download; one rate serves both
public class BandwidthSettings
{
    public string UploadRate { get; }
    public string DownloadRate { get; }

    public BandwidthSettings(string rateLimit)
    {
        string rates = (rateLimit ?? string.Empty).Trim().Split(' ')[0];
        string[] parts = rates.Split('/');
        this.UploadRate = parts[0];
        this.DownloadRate = parts.Length > 1 ? parts[1] : parts[0];
    }
}
