/*
 * Lists a local folder's directories and files recursively as MTSftpFile entries. Each entry gets
 * a FullName relative to the folder with / separators, and its local path is kept in
 * SourceFileName.
 */
using Prireto.Common.Network.Domain;

namespace Prireto.Common.Network.Utils;

public static class MTSftpFileHelper
{
    // every directory and file under the folder, FullName "/a/b" relative to it
    public static IList<MTSftpFile> GetLocalFileAndDirectoryInfo(string folder)
    {
        List<MTSftpFile> result = new List<MTSftpFile>();
        foreach (string entry in Directory.EnumerateFileSystemEntries(folder, "*", SearchOption.AllDirectories))
        {
            // Anything that is not a directory counts as a regular file; e.g. folder C:\src with
            // C:\src\a\b.txt gives "/a/b.txt".
            bool isDirectory = Directory.Exists(entry);
            result.Add(new MTSftpFile
            {
                FullName = "/" + Path.GetRelativePath(folder, entry).Replace(Path.DirectorySeparatorChar, '/'),
                IsDirectory = isDirectory,
                IsRegularFile = !isDirectory,
                SourceFileName = entry
            });
        }

        return result;
    }
}
