namespace Prireto.Integration.Mikrotik.Domain;

public class MKFileDeleteResponse
{
    public string FullName { get; set; } = string.Empty;
    public bool Success { get; set; }
    public bool Deleted { get; set; }
    public string ErrorMessage { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(this.FullName)}: {this.FullName}, {nameof(this.Success)}: {this.Success}, {nameof(this.Deleted)}: {this.Deleted}, {nameof(this.ErrorMessage)}: {this.ErrorMessage}";
    }
}
