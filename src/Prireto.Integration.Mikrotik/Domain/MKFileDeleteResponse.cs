/*
 * Result of deleting one file: Success and Deleted are kept as separate flags, with an error text
 * beside them.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MKFileDeleteResponse
{
    public string FullName { get; set; } = string.Empty;
    public bool Success { get; set; }
    public bool Deleted { get; set; }
    public string ErrorMessage { get; set; } = string.Empty;
}
