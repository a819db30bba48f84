/*
 * Walks and clears a router's SFTP tree. GetAllFileInfo recurses from the root through
 * AddDirectoryContent into one flat list. EraseAll deletes the regular files from that list.
 * EnsureDirectoryExists creates each missing level of a path.
 */
using Prireto.Common.Network.Domain;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace Prireto.Common.Network.Extensions;

public static class SftpClientExtensions
{
    // everything under "/", directories first
    public static IList<MTSftpFile> GetAllFileInfo(this SftpClient sftpClient)
    {
        List<MTSftpFile> result = new List<MTSftpFile>();
        AddDirectoryContent(sftpClient, "/", result);

        // Directories come before files, and each group is sorted by ordinal FullName, so "/a"
        // precedes "/a/b".
        return result.OrderBy(item => item.IsDirectory ? 0 : 1).ThenBy(item => item.FullName, StringComparer.Ordinal).ToList();
    }

    // deletes every file, the directories stay
    public static void EraseAll(this SftpClient sftpClient)
    {
        foreach (MTSftpFile file in sftpClient.GetAllFileInfo().Where(item => item.IsRegularFile))
        {
            sftpClient.DeleteFile(file.FullName);
        }
    }

    public static void EnsureDirectoryExists(this SftpClient sftpClient, string path)
    {
        string current = string.Empty;
        // For "/a/b", the code checks for and creates "/a" and then "/a/b"; empty parts from
        // repeated slashes are skipped.
        foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            current += "/" + part;
            if (!sftpClient.Exists(current))
            {
                sftpClient.CreateDirectory(current);
            }
        }
    }

    private static void AddDirectoryContent(SftpClient sftpClient, string directory, IList<MTSftpFile> result)
    {
        foreach (ISftpFile item in sftpClient.ListDirectory(directory))
        {
            // Skipping "." and ".." keeps the recursion from listing a directory or its parent
            // again.
            if (item.Name is "." or "..")
            {
                continue;
            }

            result.Add(new MTSftpFile { FullName = item.FullName, IsDirectory = item.IsDirectory, IsRegularFile = item.IsRegularFile });
            if (item.IsDirectory)
            {
                AddDirectoryContent(sftpClient, item.FullName, result);
            }
        }
    }
}
