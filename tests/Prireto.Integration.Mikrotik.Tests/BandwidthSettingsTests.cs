/*
 * Checks that rate strings written as upload/download split into UploadRate and DownloadRate, for
 * a hotspot profile's RateLimit and for a simple queue's LimitAt and MaxLimit.
 */
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Extensions;

namespace Prireto.Integration.Mikrotik.Tests;

public class BandwidthSettingsTests
{
    [Fact]
    public void RateLimitsReadAsUploadAndDownload()
    {
        BandwidthSettings profile = new MKHotspotUserProfile { RateLimit = "2M/4M" }.GetBandwidthSettings();
        MKQueueSimple queue = new MKQueueSimple { LimitAt = "512k/1M", MaxLimit = "5M/10M 8M/16M" };

        Assert.Equal(("2M", "4M"), (profile.UploadRate, profile.DownloadRate));
        Assert.Equal(("512k", "1M"), (queue.GetLimitAtSettings().UploadRate, queue.GetLimitAtSettings().DownloadRate));
        // Only the first pair of a space-separated MaxLimit is read, so 8M/16M plays no part in
        // the result.
        Assert.Equal(("5M", "10M"), (queue.GetMaxLimitSettings().UploadRate, queue.GetMaxLimitSettings().DownloadRate));
    }
}
