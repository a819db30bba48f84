namespace Prireto.Common.Network.Domain;

public class MTSftpFile
{
    // path with / separators: on the router, or relative to the local source folder
    public string FullName { get; set; } = string.Empty;
    public bool IsDirectory { get; set; }
    public bool IsRegularFile { get; set; }
    // the local file a source entry comes from
    public string SourceFileName { get; set; } = string.Empty;
}
