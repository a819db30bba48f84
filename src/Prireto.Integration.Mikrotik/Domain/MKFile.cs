/*
 * Holds a router file's name and its creation date, which may be absent.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MKFile
{
    public string FileName { get; set; } = string.Empty;
    public DateTime? CreateDate { get; set; }
}
