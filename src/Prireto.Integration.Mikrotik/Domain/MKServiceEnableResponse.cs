/*
 * Reports the outcome of enabling a service: full name, success flag, error text and a deleted
 * flag, with ToString listing all four.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MKServiceEnableResponse
{
    public string FullName { get; set; } = string.Empty;

    public bool Success { get; set; }

    public string ErrorMessage { get; set; } = string.Empty;

    public bool Deleted { get; set; }

    public override string ToString()
    {
        return $"{nameof(FullName)}: {FullName}, {nameof(Success)}: {Success}, {nameof(ErrorMessage)}: {ErrorMessage}, {nameof(Deleted)}: {Deleted}";
    }
}
