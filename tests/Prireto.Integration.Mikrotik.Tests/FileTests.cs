using Prireto.Common.Core.EventArgs;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Services;

namespace Prireto.Integration.Mikrotik.Tests;

// bus-101's files through the SFTP stand-in (stubs/sftp/setup.sh); each test leaves the router's files as it found them
public class FileTests : RouterStandInTestBase
{
    private readonly RouterServices _services;
    private readonly RouterConfiguration _bus101;

    public FileTests()
    {
        _services = InitializedRouterServices();
        _bus101 = Router(_services, "bus-101");
    }

    private string Folder(string name)
    {
        return Directory.CreateDirectory(Path.Combine(WorkDirectory, name)).FullName;
    }

    [Fact]
    public void DownloadWritesTheRouterTreeAndUploadWithEraseReplacesIt()
    {
        string original = Folder("original");
        List<ProgressEventArgs> progress = new List<ProgressEventArgs>();
        string upload = Folder("upload");
        Directory.CreateDirectory(Path.Combine(upload, "pages"));
        File.WriteAllText(Path.Combine(upload, "pages", "welcome.html"), "<p>welcome</p>");

        // The snapshot is taken before any change, and it serves both for the checks and for the
        // restore below.
        _services.DownloadFiles(_bus101, original, (_, e) => progress.Add(e));
        try
        {
            _services.UploadFiles(_bus101, upload, "/flash/portal", true, (_, _) => { });
            string after = Folder("after");
            _services.DownloadFiles(_bus101, after);

            Assert.StartsWith("<html>", File.ReadAllText(Path.Combine(original, "flash", "hotspot", "login.html")));
            Assert.True(File.Exists(Path.Combine(original, "flash", "hotspot", "css", "style.css")));
            Assert.Contains(progress, item => item.Message == "Downloaded [/flash/hotspot/login.html]..");
            Assert.Equal(100, progress.Last().Percentage);
            Assert.Equal("<p>welcome</p>", File.ReadAllText(Path.Combine(after, "flash", "portal", "pages", "welcome.html")));
            // The second download holds only the uploaded page, so the erase removed
            // /flash/hotspot too, not just the contents of /flash/portal.
            Assert.Equal(new[] { Path.Combine(after, "flash", "portal", "pages", "welcome.html") }, Directory.GetFiles(after, "*", SearchOption.AllDirectories));
        }
        finally
        {
            _services.UploadFiles(_bus101, Path.Combine(original, "flash"), "/flash", true);
        }
    }

    [Fact]
    public void DeleteFileDeletesAFileOnly()
    {
        string upload = Folder("upload");
        File.WriteAllText(Path.Combine(upload, "old.log"), "old");
        // Without erase, the upload only adds old.log next to the existing files.
        _services.UploadFiles(_bus101, upload, "/flash", false);

        MKFileDeleteResponse file = _services.DeleteFile(_bus101, "/flash/old.log");
        // Deleting the same path again must fail, since the first call removed it.
        MKFileDeleteResponse missing = _services.DeleteFile(_bus101, "/flash/old.log");
        // A directory path gives an unsuccessful response with a message rather than an exception.
        MKFileDeleteResponse directory = _services.DeleteFile(_bus101, "/flash/hotspot");

        Assert.True(file.Success && file.Deleted);
        Assert.False(missing.Success || missing.Deleted);
        Assert.False(directory.Success || directory.Deleted);
        Assert.Equal("Deleting directories is not supported", directory.ErrorMessage);
    }
}
