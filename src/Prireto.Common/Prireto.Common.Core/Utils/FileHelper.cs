/*
 * Path helpers that turn both separators into the platform's before using a path. They add
 * trailing delimiters, create directories, and write text files after creating the file's folder.
 */
namespace Prireto.Common.Core.Utils;

// paths may use \ or /: the results use the platform's separator
public static class FileHelper
{
    private static string ToPlatformPath(string path)
    {
        return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
    }

    public static string EnsureTrailingDelimiter(string path)
    {
        string result = ToPlatformPath(path);
        // On Linux, "logs\run" becomes "logs/run/", and a path that already ends in a separator is
        // left as it is.
        if (!result.EndsWith(Path.DirectorySeparatorChar))
        {
            result += Path.DirectorySeparatorChar;
        }

        return result;
    }

    public static void EnsureDirectoryExists(string directory)
    {
        Directory.CreateDirectory(ToPlatformPath(directory));
    }

    public static void EnsureDirectoryExistsForFile(string fileName)
    {
        string? directory = Path.GetDirectoryName(ToPlatformPath(fileName));
        // A bare file name has no directory part, so nothing is created for it.
        if (!string.IsNullOrEmpty(directory))
        {
            EnsureDirectoryExists(directory);
        }
    }

    public static void CreateFile(string fileName, string content)
    {
        EnsureDirectoryExistsForFile(fileName);
        // An existing file is overwritten.
        File.WriteAllText(ToPlatformPath(fileName), content);
    }
}
