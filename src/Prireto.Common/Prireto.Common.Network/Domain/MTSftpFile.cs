namespace Prireto.Common.Network.Domain;

public class MTSftpFile
{
    // path with / separators: on the router, or relative to the local source folder
    public string FullName { get; set; } = string.Empty;
    public bool IsDirectory { get; set; }
    public bool IsRegularFile { get; set; }
    // the local file a source entry comes from
    public string SourceFileName { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.FullName)}: {this.FullName}, {nameof(this.IsDirectory)}: {this.IsDirectory}, {nameof(this.IsRegularFile)}: {this.IsRegularFile}, {nameof(this.SourceFileName)}: {this.SourceFileName}";
    }
}
